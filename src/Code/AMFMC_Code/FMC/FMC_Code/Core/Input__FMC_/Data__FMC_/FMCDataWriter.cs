using System;
using UnityEngine;

namespace Code.AMFMC_Code.FMC.FMC_Code.Core.Input__FMC_.Data__FMC_
{
    /// <summary>
    /// Writes processed entries to the screen reader on a data channel; a locked reader is written
    /// only when its lock author agrees.
    /// </summary>
    public static class FMCDataWriter
    {
        public static event Action<FmclrButton.FmcFunc, FMCProcessedInformation> OnFMCDataWritten;

        public static void WriteData(FmclrButton.FmcFunc channel, FMCProcessedInformation info)
        {
            var reader = FMCScreenRenderer.Instance.GetButtonUIReader(channel);
            if (reader.ReaderLocked() && !reader.GetReaderLockAuthor().RequestModifyReaderSubtext(reader, info.GetText()))
            {
                Debug.LogWarning($"Writing to {channel} refused by its lock author.");
                return;
            }

            reader.SetSubText(info.GetText());
            OnFMCDataWritten?.Invoke(channel, info);
        }
    }
}
