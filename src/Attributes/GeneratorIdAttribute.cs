/*
 * Marks a property with a generator ID string, or with a flag meaning all generators, and defines
 * how two such marks compare. Each instance gets a fresh Guid as its TypeId, so several of these
 * attributes on one property stay distinct entries rather than being merged by type. Match lets an
 * all-generators instance match any other instance of this type. Equals needs either both sides to
 * be all-generators or their IDs to agree.
 */
using System;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Attributes
{

    [AttributeUsage(AttributeTargets.Property)]
    public class GeneratorIdAttribute : Attribute
    {
        #region - Private
        /// <summary>
        /// Set to true only by the bool constructor; Match and Equals both test it before comparing
        /// IDs.
        /// </summary>
        private bool all;
        /// <summary>
        /// Created anew in each constructor and returned from TypeId, so no two instances share a
        /// TypeId.
        /// </summary>
        private Guid guid;
        #endregion

        #region - Types

        #region - Constructors
        /// <summary>
        /// Initialize a new Instance of the GeneratorIdAttribute class
        /// </summary>
        public GeneratorIdAttribute(string generatorId)
        {
            this.GeneratorID = generatorId;
            this.all = false;
            this.guid = Guid.NewGuid();
        }
        /// <summary>
        /// Initialize a new Instance of the GeneratorIdAttribute class
        /// </summary>
        public GeneratorIdAttribute(bool allGenerators)
        {
            this.GeneratorID = null;
            this.all = true;
            this.guid = Guid.NewGuid();
        }
        #endregion

        #region - Attribute implementation
        public String GeneratorID { get; private set; }
        public override Object TypeId
        {
            get
            {
                return this.guid;
            }
        }
        /// <summary>
        /// When this instance has the all flag, any GeneratorIdAttribute matches; for example, an
        /// all-generators instance matches one built with "A". Otherwise the IDs must be equal, and
        /// two null IDs count as equal. An argument of any other type never matches.
        /// </summary>
        public override bool Match(Object obj)
        {
            if (obj is GeneratorIdAttribute)
            {
                GeneratorIdAttribute temp = obj as GeneratorIdAttribute;

                if (this.all)
                    return true;

                if (this.GeneratorID != null && temp.GeneratorID != null)
                    return this.GeneratorID.Equals(temp.GeneratorID);

                return (this.GeneratorID == temp.GeneratorID);
            }
            return false;
        }
        /// <summary>
        /// Unlike Match, the all flag only short-cuts when both sides carry it; an all-generators
        /// instance compared with one built with "A" falls through to the ID test and is not equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj is GeneratorIdAttribute)
            {
                GeneratorIdAttribute temp = obj as GeneratorIdAttribute;

                if (this.all && temp.all)
                    return true;

                if (this.GeneratorID != null && temp.GeneratorID != null)
                    return this.GeneratorID.Equals(temp.GeneratorID);

                return (this.GeneratorID == temp.GeneratorID);
            }
            return false;
        }
        public override int GetHashCode()
        {
            // XORs the hash of the ID, or 0 for a null ID, with the hash of the all flag.
            return (this.GeneratorID == null ? 0 : this.GeneratorID.GetHashCode()) ^ this.all.GetHashCode();
        }
        #endregion

        #endregion
    }
}
