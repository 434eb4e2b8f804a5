// Placeholder mobile controls referenced by Level_Manager and L7_Script.
using UnityEngine;

public class MobileControlsUI : MonoBehaviour {
}
