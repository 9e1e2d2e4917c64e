/*
 * Contract for an object that locks FMC screen readers and lists the locked ones. It rules on
 * unlock and subtext-change requests, answering each with a bool, and supplies lock and unlock
 * messages plus a lock time.
 */
using UnityEngine;

namespace Code.AMFMC_Code.FMC.FMC_Code.Core.Generic__FMC_
{
    public interface IFmcReaderLockAuthor
    {
        void LockReader(FMCScreenUIElement reader);

        FMCScreenUIElement[] GetLockedReaders();

        bool RequestUnlockReader(FMCScreenUIElement reader);

        bool RequestModifyReaderSubtext(FMCScreenUIElement reader, string value);

        string GetUnlockMessage(FMCScreenUIElement reader);

        string GetLockMessage(FMCScreenUIElement reader);

        int GetLockGameTime();

    }
}
