/*
 * Value-equality key pairing a template text with a model type: two keys are equal when their
 * Template strings match ordinally and their ModelType values are equal, and equal keys hash
 * alike.
 */
using System;
using JetBrains.Annotations;

namespace LoyaltyProgramEngine.Razor
{
	internal sealed class TemplateCacheKey : IEquatable<TemplateCacheKey>
	{
		public string Template { get; private set; }
		public Type ModelType { get; private set; }
		public TemplateCacheKey( string template , Type modelType)
		{
			Template = template;
			ModelType = modelType;
		}

		#region Equality members

		public bool Equals( [CanBeNull] TemplateCacheKey obj )
		{
			if(ReferenceEquals(obj, null)) {
				return false;
			}
			if(ReferenceEquals(this, obj)) {
				return true;
			}
			return string.Equals(Template, obj.Template) && Equals(ModelType, obj.ModelType);
		}

		public override bool Equals( [CanBeNull] object obj )
		{
			if(ReferenceEquals(obj, null)) {
				return false;
			}
			if(ReferenceEquals(this, obj)) {
				return true;
			}
			// An object that is not a TemplateCacheKey is unequal; any other defers to the typed
			// overload.
			return obj is TemplateCacheKey && Equals((TemplateCacheKey)obj);
		}

		public override int GetHashCode()
		{
			unchecked {
				// Null members count as 0. The template hash is multiplied by 397 and XORed with
				// the type hash, and unchecked lets the multiplication wrap on overflow instead of
				// throwing.
				return ((Template != null ? Template.GetHashCode() : 0) * 397) ^ (ModelType != null ? ModelType.GetHashCode() : 0);
			}
		}

		#endregion

	}
}
