namespace phoenix.cards.renderComponents
{
    /// The shader levels of detail the quality settings set (Shader.globalMaximumLOD); LOW on low and medium mobile quality.
    public enum ShaderLODValues
    {
        /// <summary>
        /// Subshaders with an LOD above this value are skipped while it is the global maximum.
        /// </summary>
        LOW = 200
    }
}
