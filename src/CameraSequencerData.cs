/*
 * One serializable step of a camera sequence. It names a controller, which of its paths to watch
 * (Type), and the test to apply (Condition, with loopCount for the count test). It also holds an
 * onlyFirst flag and a percent probability that defaults to 100.
 */
using UnityEngine;

[System.Serializable]
public class CameraSequencerData
{
		public enum Condition
		{
				IsFinished,
				IsLooped,
				IsLoopCountGreaterEqual
		}
	
		public enum Type
		{
				Position,
				Target,
				PositionOrTarget,
				PositionAndTarget
		}
	
		public string name;
		public CameraController controller;
		public Type type;
		public Condition condition;
		public int loopCount;
		public bool onlyFirst;
		[Range(0, 100)]
		public int probability;

		public CameraSequencerData ()
		{
				this.probability = 100;
		}
}
