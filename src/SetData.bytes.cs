/*
 * Serializable table of records, each holding two names and a position, which are reached through
 * Param as the stored array.
 */
using UnityEngine;

internal class SetDataImporterUtil
{
  static readonly public string KEY_WORD = "%ENCRYPT_KEY%";
}

/// <summary>
/// SerializeField lets Unity store the private fields while the properties stay the access point.
/// </summary>
[System.Serializable]
public class SetDataInnerClass
{
    [SerializeField]
    private string m_RobotName= string.Empty;
    [SerializeField]
    private string m_PartCoreName = string.Empty;
    [SerializeField]
    private Vector3 m_PartCorePosition = Vector3.zero;
    public string RobotName
    {
        get { return m_RobotName; }
        set { m_RobotName = value; }
    }

    public string PartCoreName
    {
        get { return m_PartCoreName; }
        set { m_PartCoreName = value; }
    }

    public Vector3 PartCorePosition
    {
        get { return m_PartCorePosition; }
        set { m_PartCorePosition = value; }
    }
}
public class SetData : DataClassBase
{
    [SerializeField]
    private SetDataInnerClass[] m_Param;
    /// <summary>
    /// Returns the array itself, so callers can change its records.
    /// </summary>
    public SetDataInnerClass[] Param
    {
        get { return m_Param; }
    }
}
