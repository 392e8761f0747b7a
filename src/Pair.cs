//------------------------------------------------------------------------------
//      pair<first, second>
//------------------------------------------------------------------------------
public class Pair<T1, T2>
{
    /// <summary>
    /// Both values can still be changed after construction through m_First and m_Second, so a Pair
    /// is not immutable.
    /// </summary>
    private T1 m_first;
    private T2 m_second;

    //******************************
    // 构造/析构
    //******************************
    public Pair(T1 _first, T2 _second)
    {
        m_first = _first;
        m_second = _second;
    }
    /// <summary>
    /// Copies both values from another pair. For reference types both pairs then point at the same
    /// objects, and a null argument throws.
    /// </summary>
    public Pair(Pair<T1, T2> _pair)
    {
        m_first = _pair.m_First;
        m_second = _pair.m_Second;
    }

    //******************************
    // 访问器
    //******************************
    public T1 m_First
    {
        get
        {
            return m_first;
        }
        set
        {
            m_first = value;
        }
    }
    public T2 m_Second
    {
        get
        {
            return m_second;
        }
        set
        {
            m_second = value;
        }
    }
}
