/*
 * Holds an enemy's renderers, which EnemiesSkinsSetter fills with the world's sprites by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySkin : MonoBehaviour
{
    public List<SpriteRenderer> skinParts;
}
