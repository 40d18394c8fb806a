using UnityEngine;

public class ColorChanger : MonoBehaviour
{
	Mesh mesh;
	Color[] meshColors;

	void Start ()
	{
		//get the mesh
		mesh = GetComponent<MeshFilter> ().mesh;
		// One entry per vertex. The mesh from MeshFilter.mesh is this object's own instance.
		meshColors = new Color[mesh.vertices.Length]; //store the vertex color of the mesh
	}
	
	void Update ()
	{
		// Objects farther from the world origin are phase-shifted, so 3 units away gives a 1
		// radian shift.
		float deltaCol = transform.position.magnitude / 3f; //set how much each object should shift
		//set the value of each color combination
		float r = Mathf.Abs (Mathf.Sin (Time.timeSinceLevelLoad + deltaCol)); //red
		// Each channel cycles at its own speed, so the mix keeps drifting.
		float g = Mathf.Abs (Mathf.Sin (Time.timeSinceLevelLoad * .45f + deltaCol)); //green
		float b = Mathf.Abs (Mathf.Sin (Time.timeSinceLevelLoad * 1.2f + deltaCol)); //blue
		Color col = new Color (r, g, b); //put them together

		//color each mesh on each side with it's color
		for (int i = 0; i < meshColors.Length; i++)
		{
			meshColors[i] = col;
		}

		//set the color to mesh
		mesh.colors = meshColors;
	}
}
