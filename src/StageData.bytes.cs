/*
 * Serializable stage table. Each record has a score, a move length, a timing value, three margins
 * and four arrays of part names and positions, and StageData exposes the records through Param.
 */
using UnityEngine;

internal class StageDataImporterUtil
{
  static readonly public string KEY_WORD = "%ENCRYPT_KEY%";
}

[System.Serializable]
public class StageDataInnerClass
{
    [SerializeField]
    private int m_Score;
    [SerializeField]
    private float m_MoveLength;
    [SerializeField]
    private float m_CorrectTiming;
    [SerializeField]
    private float m_PerfectMargin;
    [SerializeField]
    private float m_GreatMargin;
    [SerializeField]
    private float m_GoodMargin;
    /// <summary>
    /// Each of the four arrays starts with 20 default entries, so a newly constructed record holds
    /// 20 null names and 20 zero vectors in each position array.
    /// </summary>
    [SerializeField]
    public string[] PartsName=new string[20];
    [SerializeField]
    public Vector3[] PartsPosition = new Vector3[20];
    [SerializeField]
    public Vector3[] PartsFirstPosition = new Vector3[20];
    [SerializeField]
    public Vector3[] PartsOutPosition = new Vector3[20];
    public int Score
    {
        get { return m_Score; }
        set { m_Score = value; }
    }

    public float MoveLength
    {
        get { return m_MoveLength; }
        set { m_MoveLength = value; }
    }

    public float CorrectTiming
    {
        get { return m_CorrectTiming; }
        set { m_CorrectTiming = value; }
    }

    public float PerfectMargin
    {
        get { return m_PerfectMargin; }
        set { m_PerfectMargin = value; }
    }

    public float GreatMargin
    {
        get { return m_GreatMargin; }
        set { m_GreatMargin = value; }
    }

    public float GoodMargin
    {
        get { return m_GoodMargin; }
        set { m_GoodMargin = value; }
    }
}
public class StageData : DataClassBase
{
    [SerializeField]
    private StageDataInnerClass[] m_Param;
    /// <summary>
    /// Returns the stored array, not a copy.
    /// </summary>
    public StageDataInnerClass[] Param
    {
        get { return m_Param; }
    }
}
