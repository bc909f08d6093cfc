/*
 * Enums with explicit values: MyEnum uses powers of two, MyCollectionEnum counts from zero, and
 * MoveNotPossibleReason defaults to UNDEFINED.
 */
using UnityEngine;

public enum ByteEnum:byte {One=1, Two=2, Three=3}

public enum MyEnum {FirstValue=1, SecondValue=2, ThirdValue=4, ForthValue=8}
public enum MyCollectionEnum {ZeroValue=0, FirstValue=1, SecondValue=2, ThirdValue=3, ForthValue=4}

public enum MoveNotPossibleReason {
    UNDEFINED,
    AnotherSquare,
    PathBlocked,
    IsHole,
    UnlockableConditionLock,
    Sleeping,
    Dead
}
