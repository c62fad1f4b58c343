/*
 * Stores a validity flag that subclasses set directly or through SetValidFlag.
 */
using UnityEngine;

public class BaseData {
	protected  bool   m_IsValid;

    public bool M_IsValid { get { return m_IsValid; } }
    public void SetValidFlag(bool value)
    {
        m_IsValid = value;
    }
}
