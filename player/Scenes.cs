// The start's scene list: for each scene that the game's code loads, only the objects that the code finds
// there (by name, by type or through an inspector field), with the project's own components and the
// prefabs from Assets/Resources. Unity would build these from its scene files; they are not rebuilt.
using System;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public const string Boot = "Initializer";
		public const string Tutorial = "01Tutrial";
		public const string Information = "03Information";

		/// <summary>The stage scenes: each stage's "Scene Name" in the catalogue.</summary>
		public static string[] StageScenes() { return ResourceData.GetStageResourceData("Scene Name"); }

		public static bool Build(string name)
		{
			switch (name)
			{
				case Program.TitleScene: BuildTitle(); return true;
				case Tutorial: BuildTutorial(); return true;
				case Boot: Add("Initializer", typeof(Initializer)); return true;
			}
			if (StageScenes().Contains(name)) { BuildStage(name); return true; }
			return false;
		}

		static GameObject Add(string name, params Type[] components)
		{
			var go = new GameObject(name);
			foreach (var c in components) go.AddComponent(c);
			return go;
		}

		static void BuildTitle()
		{
			Add("TitleScne", typeof(TitleScne));
			Add("Title", typeof(GUITexture), typeof(Title));
			Add("Fade", typeof(Fade));
		}

		static void BuildTutorial()
		{
			Add("TutorialScene", typeof(TutorialScene));
			for (int i = 0; i < 3; i++) Add("Sprite_" + i, typeof(UISprite)).GetComponent<UISprite>().spriteName = "tutorial_" + i;
			Add("Fade", typeof(Fade));
		}

		static void BuildStage(string name)
		{
			Add("MainScene", typeof(MainScene));
			Add("Fade", typeof(Fade));
		}
	}
}
