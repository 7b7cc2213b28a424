namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Root
{
    /// <summary>
    /// Wrapper for the root object of the current communication matrix.
    /// </summary>
    internal class SelectedRootHandler : ElementHandler
    {
        #region ElementHandler overrides

        /// <summary>
        /// A fixed name, so the root node shows the same text whatever matrix is loaded.
        /// </summary>
        public override string Name
        {
            get { return "Root"; }
        }

        #endregion

        #region IFilterTreeNode implementation

        /// <summary>
        /// Gets a flag specifying whether elements of this type must always be treated as dragable.
        /// </summary>
        public bool DragableMustBeTrue
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region ElementHandler overrides

        /// <summary>
        /// The generator node is inserted only once under its fixed key. KeyIsUpToDate runs on
        /// every refresh, so an existing node is marked as well as a newly inserted one.
        /// </summary>
        protected override void CreateNewChildren()
        {
            // add all existing generators, which represent the code generation configuration
            var generatorName = "TRCFileGenerator";
            if (!ContainsChildKey(generatorName))
            {
                InsertChild(new SelectedGeneratorHandler(), generatorName);
            }
            KeyIsUpToDate(generatorName);
        }

        #endregion

        #region Additional methods

        /// <summary>
        /// Synchronize the entire matrix
        /// </summary>
        public void SynchronizeBranch()
        {
            // Makes the base branch synchronization public so the whole matrix can be synchronized
            // from the root.
            base.SynchronizeBranch();
        }
        #endregion
    }
}
