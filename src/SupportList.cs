/*
 * Decides whether a type, method or field is supported in three steps: references are resolved to
 * definitions, the relevant type is run through the inclusion filters, and only a type every
 * filter accepts reaches the subclass's CheckIsSupported for the actual verdict. A type some
 * filter rejects is out of scope and reported as supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;

namespace Gendarme.Flash.Framework.SupportList
{
    public abstract class SupportList
    {
        /// <summary>
        /// Filters run in the order added; with none, every definition reaches CheckIsSupported.
        /// </summary>
        private readonly List<Func<TypeDefinition, bool>> _filters = new List<Func<TypeDefinition, bool>>();

        protected SupportList()
        { }

        #region Configuration

        public void AddTypeInclusionFilter(Func<TypeDefinition, bool> filter)
        {
            _filters.Add(filter);
        }
        #endregion

        public bool IsSupported(TypeReference typeReference)
        {
            TypeDefinition typeDefinition = typeReference.Resolve();
            // A reference that does not resolve is counted as supported rather than checked.
            if (typeDefinition == null)
                return true;
            return IsSupported(typeDefinition);
        }

        public bool IsSupported(MethodReference methodReference)
        {
            MethodDefinition methodDefinition = methodReference.Resolve();
            if (methodDefinition == null)
                return true;
            return IsSupported(methodDefinition);
        }

        public bool IsSupported(FieldReference fieldReference)
        {
            FieldDefinition fieldDefinition = fieldReference.Resolve();
            if (fieldDefinition == null)
                return true;
            return IsSupported(fieldDefinition);
        }

        public bool IsSupported(TypeDefinition typeDefinition)
        {
            return IsFilteredOut(typeDefinition) || CheckIsSupported(typeDefinition);
        }

        public bool IsSupported(MethodDefinition methodDefinition)
        {
            // Methods and fields are filtered by their declaring type, not by themselves.
            return IsFilteredOut(methodDefinition.DeclaringType) ||
                   CheckIsSupported(methodDefinition);
        }

        public bool IsSupported(FieldDefinition fieldDefinition)
        {
            return IsFilteredOut(fieldDefinition.DeclaringType) ||
                   CheckIsSupported(fieldDefinition);
        }

        #region Filtering

        private bool IsFilteredOut(TypeDefinition typeDefinition)
        {
            // One rejecting filter is enough; Any stops at it, so later filters do not run.
            return _filters.Any(filter => !filter.Invoke(typeDefinition));
        }

        #endregion

        protected abstract bool CheckIsSupported(TypeDefinition typeDefinition);

        protected abstract bool CheckIsSupported(MethodDefinition methodDefinition);

        protected abstract bool CheckIsSupported(FieldDefinition fieldDefinition);
    }
}
