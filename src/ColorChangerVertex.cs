using UnityEngine;

/// <summary>
/// Same colour cycle as ColorChanger, but the phase is set per vertex.
/// </summary>
public class ColorChangerVertex : MonoBehaviour
{
	Mesh mesh;
	Color[] meshColors;

	void Start ()
	{
		//get the mesh
		mesh = GetComponent<MeshFilter> ().mesh;
		meshColors = new Color[mesh.vertices.Length]; //store the vertex color of the mesh
	}
	
	void Update ()
	{
		//color each mesh on each side with it's color
		for (int i = 0; i < meshColors.Length; i++)
		{
			// Distance from the mesh's local origin, so colour waves spread outward across the
			// mesh.
			float deltaCol = mesh.vertices[i].magnitude; //set how much each object should shift
			//set the value of each color combination
			float r = Mathf.Abs (Mathf.Sin (Time.timeSinceLevelLoad + deltaCol)); //red
			float g = Mathf.Abs (Mathf.Sin (Time.timeSinceLevelLoad * .45f + deltaCol)); //green
			float b = Mathf.Abs (Mathf.Sin (Time.timeSinceLevelLoad * 1.2f + deltaCol)); //blue
			Color col = new Color (r, g, b); //put them together

			meshColors[i] = col;
		}

		//set the color to mesh
		mesh.colors = meshColors;
	}
}
