using System;

namespace AdvancedInspector
{
	/// <summary>
	/// Draws an angle instead of numerical fields
	/// </summary>
	[AttributeUsage( System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = true, AllowMultiple = false )]
	public class AngleAttribute : System.Attribute, IListAttribute
	{
		/// <summary>
		/// -1 is the default when no snap is given in the constructor.
		/// </summary>
		float snap = -1;

		/// <summary>
		/// Default constructor
		/// </summary>
		public AngleAttribute()
		{
		}
		/// <summary>
		/// Constructs the attribute with a rotation snap
		/// </summary>
		/// <param name="snap">Snap amount</param>
		public AngleAttribute( float snap )
		{
			this.snap = snap;
		}

		/// <summary>
		/// Gets or sets the snap amount
		/// </summary>
		public float Snap { get { return this.snap; } set { this.snap = value; } }
	}
}
