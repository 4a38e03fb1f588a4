/* Stands in for the iOS in-app purchase plugin linked into the app ("__Internal"): purchases are never allowed (unpaid). */
int CanPurchase(void) { return 0; }
void BuyPro(const char *prodnum) { (void)prodnum; }
