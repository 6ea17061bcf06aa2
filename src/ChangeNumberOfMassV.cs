/*
 * When applied, arranges the target offset's group in a V with its point at origin, and gives only
 * the point dancer a crown. When not applied, it rolls probabilityCrown for each dancer whose name
 * starts with dancerName. Crowns are switched through SendMessage, which calls ActiveCrown or
 * DeactiveCrown on the receiving dancer's components.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeNumberOfMassV : MonoBehaviour, ISpecializer, ISpecializerSetNumber, ISpecializerSetPlacement {
	public int target;
	public int probability;
	public int probabilityCrown;
	public int numberOfMemberOfMass;
	public int textIndex;
    public GameObject crown;
    [HideInInspector]
	public bool isApply;
	public Vector3 origin = Vector3.zero;
	public Vector2 space = Vector2.one;
    public string dancerName = string.Empty;

    public void OnReset() {
		isApply = false;
	}

	// ISpecializerSetNumber
	public int OnSetNumber(int offset) {
		isApply = false;
		if (probability > 0 &&
			numberOfMemberOfMass > 0 &&
            offset == target &&
			Random.Range(0, 100) < probability) {
            isApply = true;
            return numberOfMemberOfMass;
		} else  {
			return 0;
		}
	}

	// ISpecializerSetPlacement
	public bool OnSetPlacement(int offset, GameObject[] dancersWork) {
        if (!isApply) {
			for (var i = 0; i < dancersWork.Length; ++i) {
				if (!dancersWork[i].name.StartsWith(dancerName))
					continue;
				dancersWork[i].SendMessage(Random.Range(0, 100) >= probabilityCrown ? "DeactiveCrown" : "ActiveCrown");
			}
			return false;
        }

        Vector3 p = origin;

        int numOfColumn = 1;
        int numInRow = 0;
        int rowCapacity = 1;
        for (int i = 0; i < dancersWork.Length; i++) {
            dancersWork[i].transform.position = p;
            dancersWork[i].SendMessage(i == 0 ? "ActiveCrown" : "DeactiveCrown");
            // After the single point dancer, rows hold two dancers at ±k·space.x/2. With space
            // (1,1) and origin zero, row 1 is at x −0.5 and 0.5 with z 0.866. Row 2 is at x −1 and
            // 1 with z 1.732.
            p.x += space.x * (numOfColumn - 1);
            numInRow ++;
            if (numInRow >= rowCapacity) {
                p.z = space.y * Mathf.Sqrt(3.0f) * 0.5f * numOfColumn;
                p.x = (-space.x * 0.5f) * numOfColumn;
                p.y = 0.0f;
                p += origin;
                numOfColumn++;
                rowCapacity = 2;
                numInRow = 0;
            }
        }
        return true;
	}

    private void ActiveCrown() {
        crown.SetActive(true);
    }

    private void DeactiveCrown() {
        crown.SetActive(false);
    }
}
