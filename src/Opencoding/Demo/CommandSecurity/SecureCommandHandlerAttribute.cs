/*
 * Marker attribute for a method or property, at most once each, carrying no data.
 */
using System;

namespace Opencoding.Demo.CommandSecurity
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
	public class SecureCommandHandlerAttribute : Attribute
	{
	}
}
