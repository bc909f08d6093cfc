/*
 * Wraps a Unity coroutine so it can hand back a value. InternalRoutine steps the inner iterator
 * and passes each yield on to Unity. It stops at the first yielded object whose exact runtime type
 * is T and stores that object. An exception from the iterator is kept and rethrown by Value. If
 * the iterator ends with no T, Value gives default(T), so read it only after yielding on the
 * coroutine field.
 */
using System;
using System.Collections;
 
public static class MonoBehaviorExt {
   public static Coroutine<T> StartCoroutine<T>(this UnityEngine.MonoBehaviour obj, IEnumerator coroutine) {
       var result = new Coroutine<T>();
       result.coroutine = obj.StartCoroutine(result.InternalRoutine(coroutine));
       return result;
   }
}

public class Coroutine<T> {
   public UnityEngine.Coroutine coroutine;
   private T returnVal;
   private Exception e;

   public T Value {
       get {
           if(e != null) throw e;
           return returnVal;
       }
   }

   public IEnumerator InternalRoutine(IEnumerator coroutine) {
       while(true) {
           try {
               if(!coroutine.MoveNext())
                   break;
           } catch(Exception e) {
               this.e = e;
               break;
           }
           var yielded = coroutine.Current;
           if(yielded != null && yielded.GetType() == typeof(T)) {
               returnVal = (T)yielded;
               yield break;
           }
           yield return coroutine.Current;
       }
   }
}
