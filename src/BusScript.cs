using UnityEngine;

/// <summary>
/// The active bus's groups of members (passengers); index 0 is unused, as in LevelManager's arrays.
/// </summary>
public class BusScript : MonoBehaviour
{
    public static BusScript instance;
    public GameObject[] membersGroups;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }   //end of awake

    public void EnableMembersPick(int groupNumber)
    {
        membersGroups[groupNumber].SetActive(true);
    }   //end of func
}
