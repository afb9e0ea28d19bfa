using UnityEngine;

/// <summary>
/// The level's manager. GamePlayManager only holds a reference to it, so it has no members.
/// </summary>
public class LevelManager : MonoBehaviour {
}
