/*
 * Identifies dialog buttons by fixed negative codes: positive is −1, negative is −2 and neutral is
 * −3.
 */
using UnityEngine;

public enum DialogInterface {
	//
	// Summary:
	//     The positive button of the dialog. Typically this is labeled 'OK'.
	Positive = -1,
	//
	// Summary:
	//     The negative button of the dialog. Typically this is labeled 'Cancel'.
	Negative = -2,
	//
	// Summary:
	//     The neutral button of the dialog. Typically this is labeled 'Ok to Discard'
	Neutral = -3
}
