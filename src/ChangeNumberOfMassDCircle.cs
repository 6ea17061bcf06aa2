/*
 * Places a roll-gated group on two concentric rings: the first numberOfMemberOfMass0 dancers on
 * radius0 and the rest on radius1. OnSetNumber asks for both counts together, and only when both
 * are positive. GetPositionAndRotation turns a dancer's index into a ring position and a yaw of
 * minus its angle.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeNumberOfMassDCircle : MonoBehaviour, ISpecializer, ISpecializerSetNumber, ISpecializerSetPlacement {
	public int target;
	public int probability;
	public int numberOfMemberOfMass0;
	public int numberOfMemberOfMass1;
	public int textIndex;
	[HideInInspector]
    public bool isApply;
	public Vector3 origin = Vector3.zero;
	public float radius0 = 0.5f;
	public float radius1 = 1.0f;

	public void OnReset() {
		isApply = false;
	}

	// ISpecializerSetNumber
	public int OnSetNumber(int offset) {
		isApply = false;
		if (probability > 0 &&
			numberOfMemberOfMass0 > 0 &&
            numberOfMemberOfMass1 > 0 &&
            offset == target &&
			Random.Range(0, 100) < probability) {
			isApply = true;
			return numberOfMemberOfMass0 + numberOfMemberOfMass1;
        } else {
			return 0;
		}
	}

	// ISpecializerSetPlacement
	public bool OnSetPlacement(int offset, GameObject[] dancersWork) {
		if (!isApply)
			return false;

        for (int i = 0; i < dancersWork.Length; i++) {
            Vector3 position;
            Quaternion rotation;
            // startAngle is a starting angle offset; placement passes 0.
            GetPositionAndRotation(i, 0, out position, out rotation);

            dancersWork[i].transform.position = position;
            dancersWork[i].transform.rotation = rotation;
        }
        return true;

    }
    private void GetPositionAndRotation(int i, float startAngle, out Vector3 position, out Quaternion rotation) {

        position = Vector3.zero;

        bool isLower = i < numberOfMemberOfMass0;
        float ringCount = isLower ? numberOfMemberOfMass0 : numberOfMemberOfMass1;
        // The outer ring's index is not rebased, yet any numberOfMemberOfMass1 consecutive indices
        // still reach every slot. With 4 inner and 8 outer dancers, index 4 lands at 180 degrees,
        // and indices 4 to 11 fill all eight places.
        float angle = (i / ringCount) * 2.0f * Mathf.PI + startAngle;
        float radius = isLower ? radius0 : radius1;

        position.x = radius * Mathf.Cos(angle);
        position.z = radius * Mathf.Sin(angle);
        rotation = Quaternion.Euler(0, (isLower ? 0 : 0) - angle * Mathf.Rad2Deg, 0);
    }
}
