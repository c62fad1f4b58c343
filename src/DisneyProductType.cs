/*
 * One product category: its title number, sprite name and new flag.
 */
using UnityEngine;

public class DisneyProductType
{
    public int title;
    public string m_TypeSpriteName = string.Empty;
    public bool m_IsNew = false;
}
