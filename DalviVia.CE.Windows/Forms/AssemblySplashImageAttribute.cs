using System;

namespace DalviVia.CE.Windows.Forms {

  /// <summary>
  /// Specifies the resource name of the splash image of an assembly.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class AssemblySplashImageAttribute : Attribute {

    /// <summary>
    /// Gets the resource image name.
    /// </summary>
    /// <value>The name of the resource.</value>
    public String ResourceName { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblySplashImageAttribute"/> class.
    /// </summary>
    /// <param name="resourceName">Name of the resource.</param>
    public AssemblySplashImageAttribute(String resourceName) {
      // A null argument is stored as an empty string, so ResourceName is never null and
      // DefaultImage always goes on to look it up.
      ResourceName = resourceName ?? String.Empty;
    }
  }
}
