// Small replacement for the trail renderer script (not its code): a plain renderer component that
// the scripts switch on and off.
using UnityEngine;

public class JoesTrailRenderer : MonoBehaviour { }
