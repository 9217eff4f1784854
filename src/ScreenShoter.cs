/*
 * An empty MonoBehaviour; attaching it to an object adds no behavior.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenShoter : MonoBehaviour
{
}
