using System;
using System.Collections.Generic;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class SecretDocumentAnalysisViewModel
    {
        #region property
        private IEnumerable<SecretTypes> _SecretTypes;

        private bool _IsAllFileChecked;

        private bool _IsEnterButtonEnabled;
        #endregion

        private DefaultAsynNotify dsr;

        /// <summary>
        /// The kinds of classified documents come from the search engine; none are known without it.
        /// </summary>
        public SecretDocumentAnalysisViewModel(Case @case)
            : base(@case)
        {
            SecretTypes = new List<SecretTypes>();
        }
    }
}
