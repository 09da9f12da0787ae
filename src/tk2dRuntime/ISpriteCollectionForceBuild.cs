using UnityEngine;
using tk2dRuntime;

namespace tk2dRuntime
{
	/// <summary>
	/// This contains information necessary to rebuild when an underlying sprite collection changes
	/// e.g. if font changes, or custom material changes
	/// </summary>
	public interface ISpriteCollectionForceBuild
	{
		/// <summary>
		/// Returns true if the sprite collection is used in this object (even indirectly). It will need a ForceBuild.
		/// works like a boolean using |= 
		/// </summary>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		
		/// <summary>
		/// Rebuilds all affected resources
		/// </summary>
		void ForceBuild();
	}
}
