/*
 * Makes the attached camera draw every object with the shader named Transparent, set once when the
 * component starts.
 */
using UnityEngine;

//Explanation at http://forum.unity3d.com/threads/click-through-transparent-part-of-texture.249011/#post-1659922
[RequireComponent(typeof(Camera))]
public class ReplaceShader : MonoBehaviour
{
	void Start()
	{
		GetComponent<Camera>().SetReplacementShader(Shader.Find("Transparent"), string.Empty);
	}

	void Update()
	{
	
	}
}
