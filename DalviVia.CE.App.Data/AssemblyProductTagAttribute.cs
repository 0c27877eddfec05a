/*
 * Assembly-level attribute holding a tag string; a null tag becomes empty, so Tag is never null.
 */
using System;

namespace DalviVia.CE.App.Data
{
	[AttributeUsage( AttributeTargets.Assembly )]
	public sealed class AssemblyProductTagAttribute : Attribute
	{
		public string Tag { get; private set; }

		public AssemblyProductTagAttribute( string tag )
		{
			Tag = tag ?? String.Empty;
		}
	}
}
