/*
 * Bundles a unit definition, its user, the last run result and timing fields into one mutable
 * record with no logic.
 */
using System;
using ValtaTo.DataTransferObjects;

internal class CacheValue
{
    public DDTO_VisualUnit vuDef;
    public DTO_User userObject;
    public DDTO_RunVisualUnitResult ddtoRunVisualUnitResult;
    public int refreshInterval;
    public long lruTimeOut;
    public DateTime VuLastExecuted;
    public DTO_UserVisualUnit userVuDef;
    public bool IsPersonalizedVU;
}
