/// <summary>
/// Three internal entry kinds: seat, quick and match.
/// </summary>
internal enum EnterType {
	Seat_ENTER,
	Quick_ENTER,
    Match_ENTER,
}
