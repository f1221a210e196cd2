using System;

namespace AdvancedInspector
{
	/// <summary>
	/// The AdvancedInspector Attribute adds custom editor to classes
	/// </summary>
	[AttributeUsage( System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Interface, Inherited = true, AllowMultiple = false )]
	public class AdvancedInspectorAttribute : System.Attribute
	{
		/// <summary>
		/// Defaults are: default items are not inspected, and the script field is shown.
		/// </summary>
		private bool inspectDefaultItems = false;
		private bool showScript = true;
		/// <summary>
		/// Default constructor
		/// </summary>
		public AdvancedInspectorAttribute()
		{
		}
		/// <summary>
		/// Alternative constructor
		/// </summary>
		/// <param name="inspectDefaultItems">Show inspector default items</param>
		public AdvancedInspectorAttribute( bool inspectDefaultItems )
		{
			this.inspectDefaultItems = inspectDefaultItems;
		}
		/// <summary>
		/// Alternative constructor
		/// </summary>
		/// <param name="inspectDefaultItems">Show inspector default items</param>
		/// <param name="showScript">Show script field</param>
		public AdvancedInspectorAttribute( bool inspectDefaultItems, bool showScript )
		{
			// Assignment order does not matter, because the two fields are independent.
			this.showScript = showScript;
			this.inspectDefaultItems = inspectDefaultItems;
		}

		/// <summary>
		/// Refresh the inspector
		/// </summary>
		/// <param name="rebuild">Rebuild the inspectors content</param>
		public static void Refresh( bool rebuild = false )
		{
			// The check stops a NullReferenceException when nothing has subscribed, for example
			// before any inspector exists.
			if( OnForceRefresh != null )
				OnForceRefresh( rebuild );
		}
		/// <summary>
		/// Refresh delegate
		/// </summary>
		public static event AdvancedInspectorForceRefresh OnForceRefresh;

		/// <summary>
		/// Gets or sets if the inspector should also inspect default items
		/// </summary>
		public bool InspectDefaultItems { get { return this.inspectDefaultItems; } set { this.inspectDefaultItems = value; } }
		/// <summary>
		/// Gets or sets if the inspector should show script field
		/// </summary>
		public bool ShowScript { get { return this.showScript; } set { this.showScript = value; } }
	}
}
