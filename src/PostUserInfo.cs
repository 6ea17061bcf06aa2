using UnityEngine;

/// <summary>
/// Persistent object that Loader makes once per run. Nothing in the game reads or sends user
/// information through it; it only marks that the run's user set-up exists.
/// </summary>
public class PostUserInfo : MonoBehaviour
{
}
