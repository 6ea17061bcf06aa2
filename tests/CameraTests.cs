/*
 * Checks the camera code against a running engine: the sequencer stepping through its shots once
 * play is clicked, the close-up orbit answering pan and pinch messages and handing back to the
 * shots, and the paths the shots move along. Most tests start the game in process, advance it with
 * Engine.Run or Engine.Frame, and then compare the main camera's transform with what a shot or
 * path reports. AssertOnShot reads a shot's pose before stepping one frame, so it checks the pose
 * the camera takes on the following frame. The last test builds a DetailCamera directly, without
 * starting the game first.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Camera work: the stage's shots, the close-up orbit, and the paths and orbit they rest on.</summary>
	[Collection("engine")]
	public class CameraTests
	{
		/// <summary>
		/// Looked up on each use instead of being stored, so every test gets the sequencer of the
		/// scene it has just loaded.
		/// </summary>
		static CameraSequencer Sequencer { get { return Object.FindObjectOfType<CameraSequencer>(); } }

		/// <summary>The shot sets the camera next frame to the pose it gives now: on its path, looking at its target.</summary>
		static void AssertOnShot(CameraController shot)
		{
			// The pose is read before the frame and compared exactly afterwards, so the camera
			// must take it unchanged.
			shot.GetCameraInformation(out Vector3 position, out Vector3 lookAt, out Quaternion rotation);
			Engine.Frame();
			Assert.True(position == Camera.main.transform.position && rotation == Camera.main.transform.rotation);
			// The look direction is compared by angle, to within a tenth of a degree, not exactly.
			Assert.True(Vector3.Angle(lookAt - position, Camera.main.transform.forward) < 0.1f);
		}

		[Fact]
		public void TheCameraRunsTheShotsToTheMusicAndTheCloseUpOrbitsZoomsAndComesBack()
		{
			InProcess.Stage();
			var camera = Camera.main.transform;
			var dancer = Formation.sharedInstance.dancers[0];
			dancer.AddComponent<FaceTrackCamera>().probably = 100;
			var first = Sequencer.sequencerData[0].controller;
			Vector3 start = camera.position;
			Engine.Run(1f);
			// Before play is clicked the camera holds its starting place for a whole second.
			Assert.True(start == camera.position);

			new Player.Commands(TextWriter.Null).Run("click PLAY_PLAY_btn");
			Engine.Run(1.5f);
			AssertOnShot(first);
			Assert.True(Vector3.Distance(start, camera.position) > 1.5f);
			Engine.Run(3f);
			// After 4.5 seconds of play the sequencer has moved from shot 0 to shot 1.
			Assert.Equal(1, Sequencer.current);
			AssertOnShot(Sequencer.sequencerData[1].controller);
			Assert.Equal(0.5f, dancer.GetComponent<Animator>().lookAtWeight, 2);

			Sequencer.SendMessage("ToCameraSequencerMode", "1");
			Engine.Run(1f);
			Assert.Equal(CameraSequencer.CameraSequencerMode.CharacterDetail, Sequencer.mode);
			Vector3 neck = dancer.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Neck).position;
			float longitude = Sequencer.detailCamera.longitude;
			// A pan opens with a Start message; the nine moves after it together take exactly 1
			// from the longitude.
			Sequencer.SendMessage("Pan", "Start500,0,1");
			for (int i = 0; i < 9; i++) Sequencer.SendMessage("Pan", "500,0,1");
			Engine.Frame();
			Assert.Equal(longitude - 1f, Sequencer.detailCamera.longitude, 3);
			// the orbit's centre trails the neck, which sways with the dance
			Vector3 centre = Sequencer.detailCamera.origin;
			Assert.True(Vector3.Distance(neck, centre) < 0.2f);
			Assert.Equal(3.5f, Vector3.Distance(centre, camera.position), 3);
			Assert.True(Vector3.Angle(centre - camera.position, camera.forward) < 0.1f);
			// From a starting scale of 1.0, a pinch of 2 takes the field of view from the shots'
			// 60 degrees to 30; the later pinch of 8 is held at pinchScaleMin.
			Sequencer.SendMessage("Pinch", "Start1.0");
			Sequencer.SendMessage("Pinch", "2");
			Engine.Frame();
			Assert.Equal(30f, Camera.main.fieldOfView);
			Sequencer.SendMessage("Pinch", "8");
			Sequencer.SendMessage("Pinch", "End");
			Engine.Frame();
			Assert.Equal(Sequencer.pinchScaleMin, Camera.main.fieldOfView);

			new Player.Commands(TextWriter.Null).Run("click PLAY_VIDEO_btn");
			Engine.Run(3f);
			Assert.Equal(CameraSequencer.CameraSequencerMode.Sequence, Sequencer.mode);
			// Leaving the close-up puts the field of view back at 60 and the camera back on the
			// shot that was current.
			Assert.Equal(60f, Camera.main.fieldOfView);
			AssertOnShot(Sequencer.sequencerData[1].controller);

			// a shot whose camera is not found does nothing
			var lost = new GameObject("Lost Shot").AddComponent<CameraController>();
			lost.cameraPositionName = "Linear Path";
			lost.cameraTargetName = "Stage Centre";
			lost.controlledCameraName = "No Camera";
			Engine.Frame();
			lost.SendMessage("StartController");                      // as the sequencer starts each shot
			Engine.Run(0.5f);
			// The exception count covers the whole test, so a missing camera must not raise
			// anywhere.
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>Where each wrap mode puts a path of duration 1 at t = 1.25, as a share of the path.</summary>
		static readonly float[] ShareAt125 = { 1f, 1f, 1f, 1f, 0.25f, 0.75f, 0.8535534f };

		[Fact]
		public void PastTheirEndPathsStopLoopOrComeBackByWrapMode()
		{
			InProcess.Start();
			for (int mode = 0; mode < ShareAt125.Length; mode++)
			{
				var linear = new GameObject("Linear").AddComponent<LinearPath>();
				linear.end = Vector3.right;
				var arc = new GameObject("Arc").AddComponent<ArcPath>();
				arc.radius = 1f;
				arc.end = 90f;
				// A quarter turn at π/2 radians a second lasts one second, the same duration as
				// the linear path.
				arc.speed = Mathf.PI / 2f;
				// Example for mode 4: share 0.25 gives angle π/8, so the arc is expected at (cos
				// π/8, 0, sin π/8) and the line at (0.25, 0, 0).
				float share = ShareAt125[mode], angle = share * Mathf.PI / 2f;
				foreach (var path in new PathBase[] { linear, arc })
				{
					path.wrap = (PathWrapMode)mode;
					Vector3 expected = path == linear ? Vector3.right * share : new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
					Vector3 at = path.GetPosition(1.25f);
					Assert.True(expected == at, path + " " + path.wrap + ": " + at);
					// The first four modes stop at the end, giving a share of 1 and reporting
					// finished; the others carry on.
					Assert.Equal(mode < 4, path.isFinished);
					Assert.True((path.wrap == PathWrapMode.Loop) == path.isLooped, path + " " + path.wrap);
					// a loop's flag stands for one call; ping-pong comes round at twice the duration
					path.GetPosition(2.25f);
					Assert.True((mode > 4) == path.isLooped, path + " " + path.wrap + " " + path.isLooped);
				}
			}

			var still = new GameObject("Fixed").AddComponent<FixedPath>();
			still.transform.position = new Vector3(1f, 2f, 3f);
			// The fixed path finishes by engine time, not by the argument to GetPosition: not yet
			// after 0.3 seconds, but after 0.6, past its 0.5.
			still.time = 0.5f;
			Engine.Run(0.3f);
			Assert.True(still.GetPosition(10f) == still.transform.position);
			Assert.False(still.isFinished);
			Engine.Run(0.3f);
			Assert.True(still.GetPosition(10f) == still.transform.position && still.isFinished);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheBezierPathKeepsItsSpeedToItsEnd()
		{
			InProcess.Start();
			var go = new GameObject("Bezier");
			// The object stays inactive while keys and speed are set, so the component starts up
			// with both already in place.
			go.SetActive(false);
			var bezier = go.AddComponent<BezierPath>();
			// three keys on a line, their handles bunched at the keys, so the curve's own parameter runs unevenly
			bezier.beziers = new[]
			{
				new Bezier(Vector3.zero, Vector3.zero, new Vector3(0.1f, 0f, 0f)),
				new Bezier(Vector3.right, new Vector3(0.9f, 0f, 0f), new Vector3(1.1f, 0f, 0f)),
				new Bezier(Vector3.right * 2f, new Vector3(1.9f, 0f, 0f), Vector3.right * 2f),
			};
			bezier.speed = 0.5f;
			go.SetActive(true);
			// At half a unit a second, x must be 0.5, 1.0 and 1.5 at t = 1, 2 and 3, despite the
			// uneven handles.
			for (int t = 1; t <= 3; t++) Assert.Equal(0.5f * t, bezier.GetPosition(t).x, 2);
			Assert.False(bezier.isFinished);
			// Two units of curve take 4 seconds, so t = 5 is past the end: the path holds its last
			// key and reports finished.
			Assert.True(Vector3.right * 2f == bezier.GetPosition(5f) && bezier.isFinished);
		}

		[Fact]
		public void TheCloseUpSitsAtItsDistanceOnItsLatitudeAndLongitudeLookingAtItsCentre()
		{
			// The expected point lies 2 from (0, 1, 0): y rises by 2 sin 30° = 1, z is 2 cos 30° =
			// √3, and x is 0 at longitude 90°.
			var orbit = new DetailCamera(false) { origin = Vector3.up, latitude = 30f * Mathf.Deg2Rad, longitude = 90f * Mathf.Deg2Rad };
			orbit.GetPosition(2f, out Vector3 position, out Quaternion rotation);
			Assert.True(new Vector3(0f, 2f, Mathf.Sqrt(3f)) == position, position.ToString());
			Assert.True(Vector3.Angle(Vector3.up - position, rotation * Vector3.forward) < 0.01f);
		}
	}
}
