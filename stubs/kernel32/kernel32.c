/* Stand-in for kernel32.dll on machines without Windows: ExitProcess ends the process with its code. */
#include <stdlib.h>

void ExitProcess(unsigned int code) { exit(code); }
