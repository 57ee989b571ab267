namespace System
{
	/// <summary>
	/// I Clone Able
	/// </summary>
	public interface ICloneable
    {
        /// <summary>
        /// Returns an object, so callers must cast to the concrete type; depth of copy is up to the
        /// implementer.
        /// </summary>
        Object Clone();
    }    
}
