/*
 * Exposes CodexAddEntry, a parameterless public method whose body is empty.
 */
using UnityEngine;

public class NodeCodex
{
    public void CodexAddEntry()
    {
    }
}
