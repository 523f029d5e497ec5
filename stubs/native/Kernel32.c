/* Stand-in for the two Kernel32.dll calls the program makes: a plain stand-in for Windows.
 * Beep sounds nothing and answers success; SetThreadExecutionState keeps the flags given with
 * ES_CONTINUOUS and answers the previous ones (ES_CONTINUOUS at first), as Windows does.
 */
static unsigned int executionState = 0x80000000u;

int Beep(int Freq, int Duration)
{
	return 1;
}

unsigned int SetThreadExecutionState(unsigned int esFlags)
{
	unsigned int previous = executionState;
	if (esFlags & 0x80000000u) executionState = esFlags;
	return previous;
}
