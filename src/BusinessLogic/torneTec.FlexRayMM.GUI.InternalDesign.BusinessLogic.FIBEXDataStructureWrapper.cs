/*
 * Read-only view of the ECU network tree. Nothing can be inserted, placed under a parent or
 * removed, and Remove and Insert throw. Copying is allowed for a handler that the CheckerWrapper
 * finds can be simulated or monitored on the node, either itself or through any descendant.
 * RootElement builds a RootHandler from the ECU network root and hands it the same checker. It
 * rebuilds that handler, with a root-changed event, when the root element changes.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.DataManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.torneTecNodes;
using torneTec.FlexRayMM.DataManager.Interfaces.torneTecNodes;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class FIBEXDataStructureWrapper : AbstractDataStructureWrapper
    {
        private IDataManager m_DataManager;
        
        private RootHandler m_Root;

        IElement torneTecNode;

        private CheckerWrapper checker;

        /// <summary>
        /// The checker is created once here and also given to every RootHandler built, so both
        /// share one cached node id.
        /// </summary>
        public FIBEXDataStructureWrapper(IDataManager DataManager) : base(null)
        {
            m_DataManager = DataManager;
            m_Root = null;
            torneTecNode = null;
            checker = new CheckerWrapper(m_DataManager);
        }

    
        #region DataStructureEventHandler Members

        public override bool CanCopied(IElementHandler Element)
        {
            return checker.CanElementHandlerAssignedToConfiguration(Element);
        }

        public override bool CanInserted(IElementHandler Element)
        {
             return false;
         }

        public override bool CanInsertUnderParent(IElementHandler Parent, IElementHandler Element)
        {
            return false;
        }

        public override bool CanRemoved(IElementHandler Element)
        {
            return false;
        }

        public override void Insert(IEnumerable<IElementHandler> elementHandlers)
        {
            throw new NotSupportedException();
        }

        public override void InsertUnderParent(IElementHandler Parent, IEnumerable<IElementHandler> elementHandlers)
        {            

        }

        public override bool MustInsertUnderParent
        {
            get { return false; }
        }

        /// <summary>
        /// Removal is refused with an ArgumentException, in line with CanRemoved returning false.
        /// </summary>
        public override void Remove(IEnumerable<IElementHandler> Elements)
        {
            throw new ArgumentException();
        }

        public override IElementHandler RootElement
        {
            get
            {
                torneTecNode = GetFirstElement(m_DataManager.GetdSPACENodeData().GetElements(EElementType.HilSystem));

                // The previous root is kept so the event reports old and new. The cached
                // RootHandler is reused only while it wraps the same ECU network root element
                // object.
                IElementHandler Root = m_Root;

                //check for new Elements
                if ((m_Root != null) && (m_Root.Element == m_DataManager.GetECUNetworkData().GetRootElement()))
                {
                    return m_Root;
                }

                m_Root = new RootHandler(m_DataManager.GetECUNetworkData().GetRootElement(),  this, "",checker);

                OnRootElementChangedEvent(Root, m_Root);

                return m_Root;
            }
        }
        #endregion

        /// <summary>
        /// Returns null for a null or empty list.
        /// </summary>
        private IElement GetFirstElement(IList<IElement> Elements)
        {
            if ((Elements != null) && (Elements.Count > 0))
            {
                return Elements[0];
            }
            return null;
        }
    }
}
