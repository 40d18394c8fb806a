using UnityEngine;

namespace Spine.Unity {
	/// <summary>A PropertyAttribute used by spine-unity editors and property drawers to handle common elements.</summary>
	public abstract class SpineAttributeBase : PropertyAttribute {
		/// <summary>
		/// These are plain strings for editor drawers to read; the attribute holds no logic.
		/// </summary>
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
	}
	/// <summary>
	/// This is a bare marker with no settings, and it does not derive from SpineAttributeBase.
	/// </summary>
	public class SpineAtlasRegion : PropertyAttribute { }
}
