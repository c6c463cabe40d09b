// Stand-in for the engine's mutable float 3-vector.
using System;

namespace kairo.unity.m3d4.util3d
{
	/// <summary>
	/// Holds three floats that Set, SetX, SetZ, both Add overloads and Normalize change in place;
	/// the parameterless constructor leaves all three at zero.
	/// </summary>
	public class Vector3D
	{
		private float x_;
		private float y_;
		private float z_;

		public Vector3D()
		{
		}

		public Vector3D(float x, float y, float z)
		{
			Set(x, y, z);
		}

		public float GetX()
		{
			return x_;
		}

		public float GetY()
		{
			return y_;
		}

		public float GetZ()
		{
			return z_;
		}

		public void Set(float x, float y, float z)
		{
			x_ = x;
			y_ = y;
			z_ = z;
		}

		public void SetX(float x)
		{
			x_ = x;
		}

		public void SetZ(float z)
		{
			z_ = z;
		}

		public void Add(Vector3D v)
		{
			Add(v.x_, v.y_, v.z_);
		}

		public void Add(float x, float y, float z)
		{
			x_ += x;
			y_ += y;
			z_ += z;
		}

		/// <summary>
		/// Scales to unit length; a zero vector stays zero.
		/// </summary>
		public void Normalize()
		{
			float length = (float)Math.Sqrt(x_ * x_ + y_ * y_ + z_ * z_);
			if(length == 0f) { return; }
			x_ /= length;
			y_ /= length;
			z_ /= length;
		}
	}
}
