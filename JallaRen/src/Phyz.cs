using System;

namespace JallaRen {
	public class Phyz {
		// const value
		public double TK = 273.15;
		public double PR = 101325;

		// environment
		public double temperature;
		public double humidity;
		public double altitude;
		public vector3 wind;
		public double density;
		public double viscosity;
		public bool bCalc = false;
		public double Temperature {
			get {
				return temperature;
			}
			set {
				temperature = value;
			}
		}
		public double Humidity {
			get {
				return humidity;
			}
			set {
				humidity = value;
			}
		}
		public double Altitude {
			get {
				return altitude;
			}
			set {
				altitude = value;
			}
		}
		public vector3 Wind {
			get {
				return wind;
			}
			set {
				wind = value;
			}
		}
		public double Density {
			get {
				return density;
			}
			// Setting Density ignores the value passed and recomputes from temperature, humidity
			// and altitude, so "Density = 0" is only a trigger. It also resets Viscosity, which
			// must run after density is stored, since viscosity divides by it.
			set {
				/*Density of air (Walker, Halliday, and Resnick, 2009)
					T t Temperature
					P p Barometric pressure
					H h Relative humidity

					t = T + TK
					p = PR * (1 - 2.25577E-05 * Altitude)^5.25588
					f = 1.00062 + 3.14E-08 * p + 5.61E-07 * T * T
					g = 1.2378847E-05 * t^2 - 0.019121316 * t + 33.93711047 - 6343.1645 / t
					k = Exp ( g )

					m = H * f * k / p
					z = 1 - (p / t) * (1.58123E-06 + (-2.9331E-08 + 1.1043E-10 * T) * T + (5.707E-06 - 2.051E-08 * T) * m + (0.00019898 - 2.376E-06 * T) * m * m) + (p * p) / (t * t) * (1.83E-11 - 7.65E-09 * m * m)

					Density = 3.48374 * p / (z * t) * (1 - 0.378 * m) / 1000 (g/L)
				*/
				double t = TK + temperature;
				// Barometric pressure falls with altitude in meters. This formula only holds while
				// 1 - 2.25577e-05 * altitude stays positive, below about 44 km.
				double p = PR * Math.Pow(1 - 0.0000225577 * altitude, 5.25588);
				double f = 1.00062 + 3.14e-08 * p + 5.61e-07 * temperature * temperature;
				double g = 1.2378847e-05 * t * t - 0.019121316 * t + 33.93711047 - 6343.1645 / t;
				double k = Math.Exp(g);

				double m = humidity * f * k / p;
				double z = 1.000 - (p / t) * (1.58123e-06 + (-2.9331e-08 + 1.1043e-10 * temperature) * temperature + (5.707e-06 - 2.051e-08 * temperature) * m + (0.00019898 - 0.000002376 * temperature) * m * m) + (p * p) / (t * t) * (1.83e-11 - 7.65e-09 * m * m);

				// Result is in g/L, the same value as kg/m^3; near 20 C at sea level it comes out
				// close to 1.2.
				density = 003.48374 * p / (z * t) * (1 - 0.378 * m) / 1000; //(g/L)
				Viscosity = 0;
			}
		}
		public double Viscosity {
			get {
				return viscosity;
			}
			// Like Density, the value set is ignored and viscosity is recomputed from temperature,
			// with the temperature converted to Rankine by the factor 1.8.
			set {
				/*Sutherland's formula
				Dynamic viscosity of air at standard atmospheric pressure, 
				using Sutherland's formula Weast (1971)
					T t Temperature
					D d Air density
					u n Dynamic viscosity

				C = 120
				T0 = 524.07
				t = (T + TK) * 9 / 5

				n = 0.00001827 * ((0.555 * T0 + C) / (0.555 * t + C)) * (t / T0)^1.5
				Viscosity = n / d
				*/
				double s = 120;
				double T0 = 524.07;
				double t = (temperature + TK) * 1.8;

				double n = 0.000018270 * ((0.555 * T0 + s) / (0.555 * t + s)) * Math.Pow(t / T0,1.5);
				// Dividing by density gives kinematic viscosity, which reynolds_number needs. A
				// density of zero makes this infinite, so Density must be computed first.
				viscosity = n / density;
			}
		}
		/// <summary>
		/// Air is initialized lazily with 20 C, 30 % humidity and 50 m only if air_init was never
		/// called.
		/// </summary>
		public double get_density() {
			if (!bCalc) {
				air_init(20, 0.3, 50);
			}
			return density;
		}
		public double get_viscosity { get { return viscosity; } }
		/// <summary>
		/// Wind speed follows a power law against height, referenced to 10 m. The exponent shrinks
		/// as wind gets stronger: at 5 m/s, n = 0.37 - 0.0881 * ln 5, about 0.23. Near-calm wind or
		/// a negative height yields zero.
		/// </summary>
		public vector3 get_wind(double h) {
			double s = Wind.length();
			if (s < 0.001f)
				return new vector3(0.0f, 0.0f, 0.0f);
			if (h < 0)
				return new vector3(0.0f, 0.0f, 0.0f);
			double h0 = 10.0;
			double n = 0.37 - 0.0881 * Math.Log(s);
			double res = s * Math.Pow(h / h0, n);
			return wind.normal() * res;
		}

		// ball
		private vector3 m_delta = new vector3(0, 0, 0);
		public double radius;
		public double area;
		public double mass;
		public double m_dispSize;
		private vector3 m_hitPos = new vector3(0, 0, 0);
		private vector3 m_normal = new vector3(0, 0, 0);
		private vector3 m_reflect = new vector3(0, 0, 0);
		private double m_remainTime = new double ();
		private vector3 m_curPos = new vector3(0, 0, 0);
		public double Radius {
			get {
				return radius;
			}
			set {
				radius = value;
			}
		}
		public void SetRad(double r) {
			radius = r;
		}
		public double Area {
			get {
				return area;
			}
			set {
				area = value;
			}
		}
		public double Mass {
			get {
				return mass;
			}
			set {
				mass = value;
			}
		}
		public double DispMag {
			get {
				return m_dispSize;
			}
			set {
				m_dispSize = value;
			}
		}
		public vector3 position;
		public vector3 velocity;
		public vector3 omega;
		public double fc;
		public vector3 Pos {
			get {
				return position;
			}
			set {
				position = value;
			}
		}
		public vector3 Velocity {
			get {
				return velocity;
			}
			set {
				velocity = value;
			}
		}
		public vector3 Omega {
			get {
				return omega;
			}
			set {
				omega = value;
			}
		}
		/// <summary>
		/// The spin input is scaled by 0.006 before being treated as Euler angles, built into a
		/// quaternion, and turned back into axis times angle times 1000. A zero spin gives w = 1,
		/// so sin(angle) is 0 and the result is a zero omega.
		/// </summary>
		public void init_omega(vector3 rpm) {
			double deg_to_rad = Math.PI / 180.0;
			double lr = 0.006f;

			double yaw = rpm.z * lr * deg_to_rad;
			double pitch = rpm.y * lr * deg_to_rad;
			double roll = -rpm.x * lr * deg_to_rad;

			double h = Math.Cos(yaw * 0.5);
			double p = Math.Cos(pitch * 0.5);
			double r = Math.Cos(roll * 0.5);

			double j = Math.Sin(yaw * 0.5);
			double k = Math.Sin(pitch * 0.5);
			double i = Math.Sin(roll * 0.5);

			double hr = h * r;
			double ji = j * i;

			double w = p * hr + k * ji;
			double x = k * hr - p * ji;
			double y = p * j * r + k * h * i;
			double z = p * h * i - j * k * r;

			double angle = Math.Acos(w);
			double sa = Math.Sin(angle);
			vector3 result = new vector3(0, 0, 0);
			if (sa == 0) {
				Omega = result;
				return;
			}
			double f = 2.0 * angle * 1000;
			result.x = x / sa * f;
			result.y = y / sa * f;
			result.z = z / sa * f;
			Omega = result;
		}
		public double Height() {
			return Pos.y;
		}
		public double Speed {
			get {
				return Velocity.length();
			}
			set {
				Velocity = new vector3(0, 0, 0);
			}
		}
		public double reynolds_number() {
			double l = Radius * 2;
			double u = Velocity.length();
			double re = l * u / Viscosity;
			return re;
		}
		public vector3 Delta {
			get {
				// Delta is stored in engine axis order and read back with x and z swapped.
				return new vector3(m_delta.z, m_delta.y, m_delta.x);
			}
			set {
				m_delta = value;
			}
		}
		/// <summary>
		/// Position uses the stages' velocities and velocity uses the stages' accelerations. Drag
		/// acts on velocity relative to the wind, while lift uses the ground velocity and stays
		/// fixed across the stages.
		/// </summary>
		public vector3 RungeKutta(double dt, double cl, double cd) {
			vector3 v = Velocity;
			vector3 v2 = v - get_wind(Height());
			vector3 o = Omega;

			double kl = lift_coefficient(cl);
			double kd = drag_coefficient(reynolds_number(), cd);
			vector3 lf = o.cross_product(v);
			if (lf.length() > 0) lf.normalize();

			double m = Mass;
			vector3 vA = kl * v.length2() * lf;

			vector3 k1 = v;
			vector3 k1v2 = v2;

			vector3 k2f = gravity + fc * (-kd * k1v2.length() * k1v2 + vA) / m;
			vector3 k2 = v + 0.5 * dt * k2f;
			vector3 k2v2 = v2 + 0.5 * dt * k2f;

			vector3 k3f = gravity + fc * (-kd * k2v2.length() * k2v2 + vA) / m;
			vector3 k3 = v + 0.5 * dt * k3f;
			vector3 k3v2 = v2 + 0.5 * dt * k3f;

			vector3 k4f = gravity + fc * (-kd * k3v2.length() * k3v2 + vA) / m;
			vector3 k4 = v + dt * k4f;
			vector3 k4v2 = v2 + dt * k4f;

			vector3 k4of = gravity + fc * (-kd * k4v2.length() * k4v2 + vA) / m;

			vector3 delta = dt * (k1 + 2.0 * (k2 + k3) + k4) / 6.0;
			vector3 dv = dt * (k2f + 2.0 * (k3f + k4f) + k4of) / 6.0;

			updateVelocity(dt, dv);

			Delta = delta;

			// Returned in caller axis order; position itself is not changed here, so the caller
			// applies it via updatePosition.
			return new vector3(delta.z, delta.y, delta.x);
		}
		public vector3 Convert(vector3 a) {
			return new vector3(a.z,a.y,a.x);
		}
		public void collisionPoint(vector3 hp, vector3 normal, vector3 cp, double time, double df, double bc) {
			m_normal = Convert(normal);
			m_hitPos = Convert(hp) + m_normal * DispMag;
			m_curPos = Convert(cp);
			// Fraction of this step left after the hit, from how far along Delta the contact lies,
			// clamped below at 0.
			m_remainTime = 1 - (m_curPos - m_hitPos).length() / Delta.length();
			if (m_remainTime < 0) m_remainTime = 0; // 0 ~ 1
			vector3 v = -1 * Velocity;
			// Mirrors velocity about the contact normal: v - 2(n.v)n.
			m_reflect = 2 * (m_normal.dot_product(v) * m_normal) + Velocity;

			vector3 reflect = gravity * time + m_reflect;
			// If gravity over the given time would cancel the upward rebound, or spin is under 5,
			// the ball stops instead of bouncing.
			if (reflect.y <= 0) {
				Velocity = new vector3(0, 0, 0);
				m_remainTime = 0;
				return;
			}

			if (Omega.length() < 5) {
				Velocity = new vector3(0, 0, 0);
				m_remainTime = 0;
				return;
			}

			// Spin contributes a tangential surface speed perpendicular to the normal, scaled by
			// the friction factor df before restitution bc is applied.
			vector3 w2 = m_normal.cross_product(Omega).normal() * (Omega.length() * Radius);
			Omega *= (1 - df);
			Velocity = (m_reflect - w2 * df) * bc;
		}
		public vector3 bouncePoint(double dt) {
			return Convert(m_hitPos + m_reflect * m_remainTime * dt - m_curPos);
		}
		public void ball_prop(float radius, float mass, float scale) {
			Radius = radius;
			Mass = mass;
			DispMag = scale;
			Area = Math.PI * Radius * Radius;
		}
		public void ball_init(vector3 p, vector3 v, vector3 w) {
			Pos = new vector3(p.z, p.y, p.x);
			Velocity = new vector3(v.z, v.y, v.x);
			init_omega(w);
			// fc must be computed after ball_prop and air setup, since it uses the current Area
			// and Density.
			fc = 0.5f * Density * Area;
		}
		public void air_init(double t, double h, double a) {
			Temperature = t;
			Humidity = h;
			Altitude = a;
			Density = 0;
			bCalc = true;
		}
		public void wind_init(vector3 w) {
			Wind = Convert(w);
		}
		public double Spin() {
			double w = Omega.length();
			double v = Velocity.length();
			// The spin ratio divides by speed and is taken as 0 when the ball is at rest.
			if (v == 0) return 0;
			return w * Radius / v;
		}
		public vector3 gravity = new vector3(0, -9.8, 0);
		public double lift_coefficient(double pam) {
			double CL = 0.660 * Spin() * pam + 0.090;
			return CL;
		}
		public double drag_coefficient(double Re, double pam) {
			double CD = 0.000000200 * Re + Spin() * 0.5500 * pam + 0.1500;
			return CD;
		}
		public void updateVelocity(double dt, vector3 dv) {
			Velocity += dv;
		}
		public void updatePosition(double dt, vector3 dp) {
			Pos += dp;
		}
		public void updateAngular(double dt) {
			Omega *= (1 - 0.000020f * Spin() * dt);
		}
	}
}
