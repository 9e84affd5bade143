// Stand-in for Vectrosity's VectorLine (a line-drawing library for Unity): it keeps its points,
// material, colour, width and active flag, and draws nothing.
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		public string name;
		public Vector3[] points3;
		public Material material;
		public float lineWidth;
		public Color color = Color.white;
		public bool active = true;
		/// <summary>Stand-in extra: how many times Draw3D was called.</summary>
		public int drawCount;

		public VectorLine(string name, Vector3[] points, Material material, float width)
		{
			this.name = name;
			points3 = points;
			this.material = material;
			lineWidth = width;
		}

		/// <summary>Puts segments+1 points on a circle of the radius around center, in the XY plane (facing Vector3.forward, the library's default).</summary>
		public void MakeCircle(Vector3 center, float radius, int segments)
		{
			for (int i = 0; i <= segments && i < points3.Length; i++)
			{
				float a = 2f * Mathf.PI * i / segments;
				points3[i] = center + new Vector3(Mathf.Cos(a) * radius, Mathf.Sin(a) * radius, 0f);
			}
		}

		public void Draw3D() { drawCount++; }
	}
}
