namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
    using TorneTec.Hbc.Data;

    /// <summary>
    /// wrapper for an synchronization task
    /// </summary>
    internal class SynchronizationTaskHandler : TaskHandler, ISynchronizationTaskHandler
    {
        public SynchronizationTaskHandler(IObjectBase element) : base(element) { }

        #region ElementHandler overrides

        /// <summary>
        /// A synchronization task has no child nodes, so nothing is created here.
        /// </summary>
        protected override void CreateNewChildren()
        {
        }

        #endregion

        #region TaskHandler overrides
	    /// <summary>
		/// returns the <see cref="BusinessLogic.Task.SynchronizationTaskParameterProvider"/> that "wrapps" 
		/// the functionality to read and write attributes
		/// </summary>
		/// <returns>the parameter provider</returns>
		internal override TaskParameterProvider GetParamaterProviderInternal(TaskHandler handler)
        {
            return ParameterProviderFactory.CreateSynchronizationTaskParameterProvider(this);
        }

        internal override string GetImageKeyInternal()
        {
            // This key is used to look up the tree image for synchronization tasks.
            return "SyncTask";
        }
        #endregion
    }
}
