using UnityEngine;

/// <summary>
/// Tween effect component; UIGame only holds a reference to it.
/// </summary>
public class Fx_iTween : MonoBehaviour
{
}
