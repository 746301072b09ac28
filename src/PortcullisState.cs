/*
 * Internal enum for a portcullis being open, closed, or moving between them.
 */
using UnityEngine;

internal enum PortcullisState
{
	Opening,
	Open,
	Closing,
	Closed
}
