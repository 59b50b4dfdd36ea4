namespace Live2D.Cubism.Core
{
    /// <summary>
    /// Task.
    /// </summary>
    public interface ICubismTask
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        void Execute();
    }
}
