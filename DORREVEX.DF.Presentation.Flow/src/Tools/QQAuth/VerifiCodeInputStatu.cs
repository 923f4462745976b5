/*
 * MVVM Light message that reports a verification-code status, with an optional code string set
 * after construction.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    public class VerifiCodeInputStatu:MessageBase
    {
        public VerifiCodeInputStatu(VCStatu statu)
        {
            Statu = statu;
        }

        public VCStatu Statu { get; set; }

        public String VerifiCode { get; set; }
    }
}
