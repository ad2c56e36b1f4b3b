/*
 * Empty marker attribute for fields; it carries no data or behaviour itself.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
}
