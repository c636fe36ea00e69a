/*
 * A double-precision 3D vector whose operators and methods all return new values; only normalize
 * changes the vector it is called on.
 */
using System;

namespace JallaRen {
	// Double-precision vector used by Phyz; a value type, so assigning copies it.
	public struct vector3 {
		public double x;
		public double y;
		public double z;
		public vector3(double x, double y, double z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public double length() {
			return Math.Sqrt(length2());
		}
		public double length2() {
			return x * x + y * y + z * z;
		}
		public vector3 normal() {
			// A zero vector gives 0/0 in each component, so every component becomes NaN.
			return this / length();
		}
		public void normalize() {
			// Overwrites this struct in place; called on a copy, it changes only that copy.
			this = normal();
		}
		public vector3 cross_product(vector3 v) {
			// Right-handed: (1,0,0) crossed with (0,1,0) gives (0,0,1).
			return new vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);
		}
		public double dot_product(vector3 v) {
			return x * v.x + y * v.y + z * v.z;
		}
		public static vector3 operator +(vector3 a, vector3 b) {
			return new vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static vector3 operator -(vector3 a, vector3 b) {
			return new vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static vector3 operator *(double s, vector3 v) {
			return new vector3(s * v.x, s * v.y, s * v.z);
		}
		public static vector3 operator *(vector3 v, double s) {
			return s * v;
		}
		public static vector3 operator /(vector3 v, double s) {
			return new vector3(v.x / s, v.y / s, v.z / s);
		}
	}
}
