using UnityEngine;

namespace TalroDor.MathGame{
	/// <summary>
	/// Base of every menu button: a click calls OnClicked; menuManager is the scene's MenuLogic.
	/// </summary>
	public abstract class ButtonHelper : MonoBehaviour 
	{
		public MenuLogic menuManager;

		public abstract void OnClicked( );
	}
}
