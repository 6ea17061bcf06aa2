/*
 * Base class for objects that pop into the scene. Prepare, run as a coroutine, resets the scale,
 * records collider bounds, calls PerformPrepare and adds the object to a shared count. If isPause
 * is set it waits for a SetTrigger message, then starts child particles and unhides the modifier.
 * Update then drives PerformUpdate until the subclass sets isOver, which lowers the count, and
 * isCountZero reports when every counted appearance has ended.
 */
using UnityEngine;
using System.Collections;

public abstract class AppearanceBase : MonoBehaviour
{
		public Bounds bounds;

		public bool isPause = false;
		/// <summary>
		/// Reading consumes the trigger: it returns the flag and clears it, so one SetTrigger
		/// satisfies one check.
		/// </summary>
		private bool isTrigger {
				get {
						bool ret = this.mIsTrigger;
						this.mIsTrigger = false;
						return ret;
				}
				set {
						this.mIsTrigger = value;
				}
		}
		public bool isOver {
				get { 
						return this.mIsOver; 
				}
				set {
						// Only a change from false to true lowers the count, so setting isOver
						// twice counts once.
						if (this.mIsOver == false) {
								if (value == true) {
										--count;
								}
						}
						this.mIsOver = value; 
				}
		}

		private bool mIsOver = false;

		// how many appearances
		private static int count = 0;

		public static void ResetCount ()
		{
				count = 0;
		}

		public static bool isCountZero {
				get { return count == 0; }
		}

		private bool mIsTrigger = false;

		public Vector3 actualScale = Vector3.one;

		public abstract void PerformPrepare ();

		public abstract void PerformUpdate ();

		/// <summary>
		/// Skip sets mIsOver directly, so it never touches the shared count.
		/// </summary>
		private void Skip ()
		{
				transform.localScale = actualScale;
		
				Collider collider = transform.GetComponentInChildren<Collider> ();
				bounds = collider != null ? collider.bounds : new Bounds ();
		
				mIsOver = true;
		}
	
		private IEnumerator Prepare ()
		{
				transform.localScale = actualScale;
		
				Collider collider = transform.GetComponentInChildren<Collider> ();
				bounds = collider != null ? collider.bounds : new Bounds ();
		
				this.PerformPrepare ();
		
				mIsOver = false;
		
				// The appearance that finds the count at zero gets id 0, and only that one sends
				// SetEffect upward.
				int id = count++;
				if (isPause) {
						// Polls every 0.1 s; while isPause stays true, Update does nothing.
						while (!isTrigger) {
								yield return new WaitForSeconds (0.1f);
						}
				}

				ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem particleSystem in particleSystems) {
						particleSystem.Play ();
				}

				// Expects an SADanceBaseModifier on the same object.
				SADanceBaseModifier modifier = gameObject.GetComponent<SADanceBaseModifier> ();
				modifier.isHidden = false;

				this.isPause = false;

				if (id == 0) {
						gameObject.SendMessageUpwards ("SetEffect");
				}
		}
	
		private void Update ()
		{
				if (isPause)
						return;
				if (mIsOver)
						return;
				this.PerformUpdate ();
		}
	
		private void SetTrigger ()
		{
				isTrigger = true;
		}
}
