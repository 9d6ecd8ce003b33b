using Microsoft.Xna.Framework;


namespace Blocks_On_A_Plane {
	/// <summary>
	/// Contains the color settings for each screen.
	/// </summary>
	public class ColorSettings {
		/// <summary>
		/// Background clears the scene render target, while WindowsBackground fills the back buffer
		/// margin around the scaled scene. All fields are public and mutable.
		/// </summary>
		public Color Background = new Color(130, 159, 255);
		public Color MenuTitle = new Color(35, 58, 58);
		public Color MenuEntry = Color.Salmon;
		public Color MenuEntrySelected = new Color(231, 107, 92);

		public Color ButtonPrompt = Color.DarkSlateGray;

		public Color HudTimer = new Color(46, 150, 82);
		public Color HudMoveCounter = new Color(54, 102, 164);
		public Color LevelInfoText = Color.Salmon;

		public Color ButtonShadow = new Color(38, 63, 63);

		public Color PopupHeader = new Color(33, 58, 58);
		public Color PopupColor = Color.DarkSlateGray;

		public Color ControllerBackground = Color.DarkSlateGray;

		//Background color of the screen.
		public Color WindowsBackground = new Color(18, 30, 30);

	} //end class
} //end namespace
