/*
 * Accepts a tree node only when its exact runtime type is one of the types given to the
 * constructor, so subclasses of a listed type do not pass. The dictionary serves as a set and its
 * values stay null. When a node is rejected, its children are still checked.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Filters
{
    internal class TreeNodeTypeFilter : ITreeViewFilter
    {
        private Dictionary<Type, Type> types;


        public TreeNodeTypeFilter(params Type[] types)
        {
            this.types = new Dictionary<Type, Type>();
            // Dictionary.Add throws ArgumentException if the same type is passed twice.
            Array.ForEach(types, delegate(Type type) { 
                this.types.Add(type, null); 
            });
        }
        public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            checkChildrenIfFalse = true;
            return this.types.ContainsKey(EHandler.GetType());
        }
    }
}
