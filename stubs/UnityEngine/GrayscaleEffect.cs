// Stand-in of the engine's standard-assets image effect (not the effect itself): it greys the camera's
// picture, which is rendering; here it only holds whether it is on.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
