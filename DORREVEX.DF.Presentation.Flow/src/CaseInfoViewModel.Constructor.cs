using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class CaseInfoViewModel
    {
        public CaseInfoViewModel()
        {
            // Starts read-only. The case constructor chains here, so it starts read-only too.
            IsReadOnly = true;
        }

        /// <summary>
        /// Shows the case's details, read-only until Edit.
        /// </summary>
        public CaseInfoViewModel(Case @case) : this()
        {
            Case = @case;
            Name = @case.Name;
            CensorshipPeople = @case.CensorshipPeople;
            CensorshipTime = @case.CensorshipTime;
            IncidentTime = @case.IncidentTime;
            WorkSpace = @case.WorkSpace;
            Remarks = @case.Remarks;
            IsAutoSave = @case.IsAutoSave;
        }
    }
}
