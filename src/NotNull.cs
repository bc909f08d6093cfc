/*
 * An empty marker attribute allowed only on fields, used here on inspector references.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class NotNull : Attribute
{
}
