/*
 * This holds an inspector-assigned array of Shader references and has no behaviour of its own.
 */
using UnityEngine;

public class DependanceShaders : MonoBehaviour
{
    public Shader[] shaderList;
}
