/*
 * Callback signatures for a finished operation: one carries the exception, the other an
 * update-required flag.
 */
using System;
namespace AppLimit.NetSparkle{
	public delegate void FinishedWithError (object sender, Exception ce);

	public delegate void FinishedWithoutError (object sender, bool UpdateRequired);
}
