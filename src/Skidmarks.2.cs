/*
 * Builds a single mesh of tyre skid marks from sections that wheels add through AddSkidMark.
 * Sections sit in a ring buffer of maxMarks entries indexed by a running count, and each links to
 * the previous section of its trail by that index. Update rebuilds the whole mesh only on frames
 * when a section was added. It draws one quad between each linked section and its predecessor.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Skidmarks : MonoBehaviour
{
	public int maxMarks;

	public float markWidth;

	public float groundOffset;

	public float minDistance;

	private int indexShift;

	/// <summary>
	/// The total number of sections ever added; a section's slot is its index modulo maxMarks.
	/// </summary>
	private int numMarks;

	private markSection[] skidmarks;

	private bool updated;

	public Skidmarks()
	{
		maxMarks = 1024;
		markWidth = 0.275f;
		groundOffset = 0.02f;
		minDistance = 0.1f;
	}

	public virtual void Awake()
	{
		MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		// Sections are allocated once here and reused as the buffer wraps.
		skidmarks = new markSection[maxMarks];
		for (int i = 0; i < maxMarks; i++)
		{
			skidmarks[i] = new markSection();
		}
		if (meshFilter.mesh == null)
		{
			meshFilter.mesh = new Mesh();
		}
	}

	/// <summary>
	/// Stores a section lifted groundOffset along the normal and returns its running index, which
	/// the caller passes back as lastIndex for the trail's next point; -1 starts a new trail.
	/// Intensity above 1 is capped at 1, and a negative intensity adds nothing and returns -1.
	/// </summary>
	public virtual int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		if (!(intensity <= 1f))
		{
			intensity = 1f;
		}
		int result;
		if (!(intensity >= 0f))
		{
			result = -1;
		}
		else
		{
			markSection section = skidmarks[numMarks % maxMarks];
			section.pos = pos + normal * groundOffset;
			section.normal = normal;
			section.intensity = intensity;
			section.lastIndex = lastIndex;
			if (lastIndex != -1)
			{
				markSection lastSection = skidmarks[lastIndex % maxMarks];
				Vector3 direction = section.pos - lastSection.pos;
				// The side vector is at right angles to both travel and the surface normal, so the
				// mark spans markWidth across the path. At the default width that is 0.1375 on
				// each side.
				Vector3 side = Vector3.Cross(direction, normal).normalized;
				section.posl = section.pos + side * markWidth * 0.5f;
				section.posr = section.pos - side * markWidth * 0.5f;
				section.tangent = new Vector4(side.x, side.y, side.z, 1f);
				// A trail's first section had no direction of its own, so it takes this section's
				// edges and tangent.
				if (lastSection.lastIndex == -1)
				{
					lastSection.tangent = section.tangent;
					lastSection.posl = section.pos + side * markWidth * 0.5f;
					lastSection.posr = section.pos - side * markWidth * 0.5f;
				}
			}
			numMarks++;
			updated = true;
			result = numMarks - 1;
		}
		return result;
	}

	public virtual void Update()
	{
		if (updated)
		{
			updated = false;
			MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
			Mesh mesh = meshFilter.mesh;
			mesh.Clear();
			int count = 0;
			int i;
			for (i = 0; i < numMarks && i < maxMarks; i++)
			{
				// Counts only sections whose predecessor has not been overwritten yet. Example
				// with maxMarks 1024 and numMarks 1100: any lastIndex of 76 or less is skipped.
				if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks)
				{
					count++;
				}
			}
			// Each quad needs four vertices and six triangle indices.
			Vector3[] vertices = new Vector3[count * 4];
			Vector3[] normals = new Vector3[count * 4];
			Vector4[] tangents = new Vector4[count * 4];
			Color[] colors = new Color[count * 4];
			Vector2[] uvs = new Vector2[count * 4];
			int[] triangles = new int[count * 6];
			count = 0;
			for (int j = 0; j < numMarks && j < maxMarks; j++)
			{
				if (skidmarks[j].lastIndex != -1 && skidmarks[j].lastIndex > numMarks - maxMarks)
				{
					markSection section = skidmarks[j];
					markSection lastSection = skidmarks[section.lastIndex % maxMarks];
					vertices[count * 4 + 0] = lastSection.posl;
					vertices[count * 4 + 1] = lastSection.posr;
					vertices[count * 4 + 2] = section.posl;
					vertices[count * 4 + 3] = section.posr;
					normals[count * 4 + 0] = lastSection.normal;
					normals[count * 4 + 1] = lastSection.normal;
					normals[count * 4 + 2] = section.normal;
					normals[count * 4 + 3] = section.normal;
					tangents[count * 4 + 0] = lastSection.tangent;
					tangents[count * 4 + 1] = lastSection.tangent;
					tangents[count * 4 + 2] = section.tangent;
					tangents[count * 4 + 3] = section.tangent;
					// The colour is black, with alpha carrying each end's intensity.
					colors[count * 4 + 0] = new Color(0f, 0f, 0f, lastSection.intensity);
					colors[count * 4 + 1] = new Color(0f, 0f, 0f, lastSection.intensity);
					colors[count * 4 + 2] = new Color(0f, 0f, 0f, section.intensity);
					colors[count * 4 + 3] = new Color(0f, 0f, 0f, section.intensity);
					uvs[count * 4 + 0] = new Vector2(0f, 0f);
					uvs[count * 4 + 1] = new Vector2(1f, 0f);
					uvs[count * 4 + 2] = new Vector2(0f, 1f);
					uvs[count * 4 + 3] = new Vector2(1f, 1f);
					// The slots are filled in the order 0,2,1 and 3,5,4, which gives the triangles
					// 0-2-1 and 2-3-1.
					triangles[count * 6 + 0] = count * 4 + 0;
					triangles[count * 6 + 2] = count * 4 + 1;
					triangles[count * 6 + 1] = count * 4 + 2;
					triangles[count * 6 + 3] = count * 4 + 2;
					triangles[count * 6 + 5] = count * 4 + 1;
					triangles[count * 6 + 4] = count * 4 + 3;
					count++;
				}
			}
			// Vertices are assigned before triangles because the mesh was cleared, and triangle
			// indices must refer to vertices that exist.
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.tangents = tangents;
			mesh.triangles = triangles;
			mesh.colors = colors;
			mesh.uv = uvs;
		}
	}

	public virtual void Main()
	{
	}
}
