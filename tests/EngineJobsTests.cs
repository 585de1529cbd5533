/*
 * Tests two engine jobs in Host: a material factory that caches one hidden material per shader and
 * destroys them on Dispose, and a wheel controller that turns arrow keys into spin on a Rigidbody
 * and writes a motion amount into a renderer's material.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class EngineJobsTests : Fresh
{
    [Fact]
    public void MaterialFactoryCachesOneMaterialPerShaderAndDisposeDestroysThem()
    {
        Host.AddShader("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();

        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        // An unknown shader name throws instead of returning a material.
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

        factory.Dispose();
        // The frame lets the destroy take effect; the engine's overloaded equality then makes the
        // destroyed material compare equal to null.
        Host.Frame();
        Assert.True(bloom == null);
        // After Dispose the cache no longer holds the old material, so a new one is made.
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void ArrowKeysDriveTheWheelAndItsMotionAmountReachesTheMaterial()
    {
        var marker = new GameObject("Marker");
        var markerRenderer = marker.AddComponent<MeshRenderer>();
        var wheel = new GameObject("Wheel");
        var body = wheel.AddComponent<Rigidbody>();
        body.useGravity = false;
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 50f;
        controller.motionVectorRenderer = markerRenderer;

        Host.SetKey(KeyCode.UpArrow, true);
        Host.Run(0.1f);
        float forward = markerRenderer.material.GetFloat("_MotionAmount");
        // Holding UpArrow spins the body with negative angular velocity about x.
        Assert.True(body.angularVelocity.x < 0f);
        Assert.True(forward > 0f && forward <= 0.25f);

        Host.Run(1f);
        // After another second the amount sits at its ceiling of 0.25, the bound the first check
        // used.
        Assert.Equal(0.25f, markerRenderer.material.GetFloat("_MotionAmount"));

        Host.SetKey(KeyCode.UpArrow, false);
        Host.SetKey(KeyCode.DownArrow, true);
        Host.Run(3f);
        // Three seconds of DownArrow takes the amount below zero.
        Assert.True(markerRenderer.material.GetFloat("_MotionAmount") < 0f);
    }
}
