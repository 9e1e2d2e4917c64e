/*
 * Receives successful FMC query results, with one callback for data-input queries and one for
 * navaid lookups.
 */
using UnityEngine;

public interface IFMCQuerier
{
    void OnFMCDataInputQuerySuccess(FMCQueryResult result);
    void OnNAVAIDQuerySuccessListener(FMCQueryResult result);
}
