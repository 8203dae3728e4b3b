/*
 * Combines several support lists: a definition is supported when any member list reports it
 * supported, each member applying its own filters and verdict, once the group's own filters have
 * let it through. Members are kept in the order added and asked in that order, stopping at the
 * first yes.
 */
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;

namespace Gendarme.Flash.Framework.SupportList
{
    public class SupportListGroup : SupportList
    {
        private readonly List<SupportList> _supportLists;

        #region Constructors

        public SupportListGroup()
        {
            _supportLists = new List<SupportList>();
        }

        public SupportListGroup(params SupportList[] items) : this()
        {
            Add(items);
        }

        #endregion

        #region Manipulation

        public void Add(params SupportList[] items)
        {
            foreach (SupportList item in items)
            {
                // Duplicates are kept; a list added twice is asked twice.
                _supportLists.Add(item);
            }
        }

        public void Add(IEnumerable<SupportList> items)
        {
            foreach (SupportList item in items)
            {
                _supportLists.Add(item);
            }
        }

        public void Clear()
        {
            _supportLists.Clear();
        }

        #endregion

        #region Logic

        protected override bool CheckIsSupported(TypeDefinition typeDefinition)
        {
            // An empty group supports nothing that its own filters let through.
            return _supportLists.Any(s => s.IsSupported(typeDefinition));
        }

        protected override bool CheckIsSupported(MethodDefinition methodDefinition)
        {
            return _supportLists.Any(s => s.IsSupported(methodDefinition));
        }

        protected override bool CheckIsSupported(FieldDefinition fieldDefinition)
        {
            return _supportLists.Any(s => s.IsSupported(fieldDefinition));
        }

        #endregion
    }
}
