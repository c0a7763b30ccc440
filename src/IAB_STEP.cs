/// <summary>
/// Where a Google purchase stands (StoreAppleIAP.eIABStep): nothing to do, or orders the server has
/// credited wait to be consumed.
/// </summary>
public enum IAB_STEP
{
    IAB_NONE,
    IAB_PENDING_BILLING_CONSUME_REQ,
}
