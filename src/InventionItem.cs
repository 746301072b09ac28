/*
 * Holds an array of textures together with an information string.
 */
using UnityEngine ;

public struct InventionItem
{
    public Texture[] textures ;
    public string information ;
    public InventionItem(Texture[] textures, string info)
    {
        information = info ;
        this.textures = textures ;
    }
}
