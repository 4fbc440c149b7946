/*
 * Edit-mode component with no fields or behavior of its own.
 */
using UnityEngine;
using ZenteDex;

[ExecuteInEditMode]
public class RsObjectCharAnimImageExporter : MonoBehaviour
{
}
