/*
 * Loads points from a text file and draws the mesh at each point every frame, in edit mode too.
 * The first line is skipped, each other line loses its first four characters, and the rest is
 * parsed as an invariant-culture "(x, y, z)" vector. The list reloads whenever inspector values
 * change.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class HeatMapVis2 : MonoBehaviour
{
    public Mesh Mesh;
    public Material Material;

    public string Path;

    List<Vector3> _points = new List<Vector3>();

    void OnValidate()
    {
        Start();
    }

    void Start()
    {
        _points.Clear();
        // With no mesh, material or path, the cleared list leaves nothing to draw.
        if (Mesh == null || Material == null || string.IsNullOrWhiteSpace(Path)) return;
        if (!File.Exists(Path)) return;
        _points = File.ReadLines(Path).Skip(1).Select(line => line.Substring(4)).Select(StringToVector3).ToList();

    }

    void Update()
    {
        foreach (var point in _points) Graphics.DrawMesh(Mesh, point, Quaternion.identity, Material, 0);
    }

    static Vector3 StringToVector3(string sVector)
    {
        // Remove the parentheses
        if (sVector.StartsWith("(") && sVector.EndsWith(")"))
        {
            sVector = sVector.Substring(1, sVector.Length - 2);
        }

        // split the items
        string[] sArray = sVector.Split(',');

        // store as a Vector3
        return new Vector3(
            float.Parse(sArray[0], CultureInfo.InvariantCulture),
            float.Parse(sArray[1], CultureInfo.InvariantCulture),
            float.Parse(sArray[2], CultureInfo.InvariantCulture));
    }
}
