/*
 * Rolls a wheel Rigidbody with the Up and Down arrow keys and feeds its spin speed to a
 * motion-vector material.
 */
using UnityEngine;

/*==========================================================================
  ExampleWheelController
==========================================================================*/
public class ExampleWheelController : MonoBehaviour
{
    public float acceleration = 0.0f;

    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    //--------------------------------------------------------------------------
    void Start()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		// Raises Unity's default angular speed cap so the wheel can spin up to 100 rad/s.
		m_Rigidbody.maxAngularVelocity = 100.0f;
    }

    //--------------------------------------------------------------------------
    void Update()
	{
		// Drive forward.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // ForceMode.Acceleration ignores mass, so acceleration is applied directly as angular
            // acceleration about the local X axis.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f, 0.0f, 0.0f) * acceleration, ForceMode.Acceleration);
        }
		else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f, 0.0f, 0.0f) * acceleration, ForceMode.Acceleration);
        }

        // Animate rotation.
		float motionAmount = -m_Rigidbody.angularVelocity.x / 100.0f;
		if (motionVectorRenderer)
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));

    } // Update()

    // Common params
    static class Uniforms
    {
        /// <summary>
        /// Looks up the shader property ID once, so it is not resolved by name every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

} // class ExampleWheelController
