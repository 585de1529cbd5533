/*
 * Caches one post-processing Material per shader name, creating it on the first request and
 * destroying all of them on Dispose.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        private Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        /// <summary>
        /// Returns the cached material, or finds the shader and builds one. Throws
        /// ArgumentException when Shader.Find returns null, and nothing is cached in that case.
        /// </summary>
        public Material Get(string shaderName)
		{
			Material material;
			if (!m_Materials.TryGetValue(shaderName, out material))
			{
				Shader shader = Shader.Find(shaderName);

				if (shader == null)
				{
					throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
				}
				
				material = new Material(shader)
				{
					name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
					hideFlags = HideFlags.DontSave
				};
				
				m_Materials.Add(shaderName, material);
			}
			
			return material;
		}

        public void Dispose()
        {
            foreach (var mat in m_Materials.Values)
			{
				GraphicsUtils.Destroy(mat);
			}

			// After clearing, a later Get builds fresh materials instead of returning destroyed
			// ones.
			m_Materials.Clear();
        }
    }
}
