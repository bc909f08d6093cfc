// Stand-in for AdvancedInspector's attributes: markers for the editor's inspector, with no behaviour.
// NotNull keeps that name (no Attribute suffix), so the game's own global [NotNull] still resolves.
using System;

namespace AdvancedInspector
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
	public class InspectAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class RestrictAttribute : Attribute
	{
		public RestrictAttribute(string methodName) { }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class NotNull : Attribute
	{
	}
}
