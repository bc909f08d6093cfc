/*
 * Reuses Unity objects instead of creating a new one for every request. Get pops a released
 * instance, or instantiates the prefab when the stack is empty and only then raises countAll;
 * Release pushes an instance back. The optional callbacks run on every get and release, and
 * countActive is derived, so 5 created with 2 released reports 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ObjectPool<T> where T : Object
{
    readonly Stack<T> m_Stack = new Stack<T>();
    private readonly UnityEngine.Events.UnityAction<T> m_ActionOnGet;
    private readonly UnityEngine.Events.UnityAction<T> m_ActionOnRelease;
    private T prefab;

    public ObjectPool(T prefab, UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease)
    {
        this.prefab = prefab;
        m_ActionOnGet = actionOnGet;
        m_ActionOnRelease = actionOnRelease;
    }

    public int countAll { get; private set; }
    public int countActive { get { return countAll - countInactive; } }
    public int countInactive { get { return m_Stack.Count; } }

    public T Get()
    {
        T element;
        if (m_Stack.Count == 0)
        {
            element = Object.Instantiate(prefab);
            countAll++;
        }
        else
        {
            element = m_Stack.Pop();
        }
        if (m_ActionOnGet != null)
            m_ActionOnGet(element);
        return element;
    }

    public void Release(T element)
    {
        // Only the top of the stack is compared, which detects releasing the same object twice in
        // a row; the error is only logged, and the object is pushed anyway.
        if (m_Stack.Count > 0 && object.ReferenceEquals(m_Stack.Peek(), element))
            Debug.LogError("Internal error. Trying to destroy object that is already released to pool.");
        if (m_ActionOnRelease != null)
            m_ActionOnRelease(element);
        m_Stack.Push(element);
    }
}
