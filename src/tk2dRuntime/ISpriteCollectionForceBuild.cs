namespace tk2dRuntime
{
    /// <summary>
    /// Add this to an object to handle dependencies on tk2dSpriteCollectionData
    /// that are possibly generated at build time.
    /// </summary>
    public interface ISpriteCollectionForceBuild
    {
        /// <summary>
        /// Return true if this component uses the sprite collection
        /// </summary>
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        /// <summary>
        /// Force this component to rebuild from its sprite collection data, which may be generated
        /// at build time.
        /// </summary>
        void ForceBuild();
    }
}
