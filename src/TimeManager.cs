// Placeholder time manager referenced by Level_Manager.
using UnityEngine;

public class TimeManager : MonoBehaviour {
}
