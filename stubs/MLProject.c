/*
 * Stand-in for the host program's native project dialog (MLProject.dll), which is not
 * available here. It shows nothing: it accepts the current project when one is given and
 * cancels when there is none. Mono maps MLProject.dll and its decorated entry point to this
 * library through UserInterfaceLibrary.dll.config.
 */
#include <stdlib.h>
#include <string.h>

/* The chosen project's name, kept until the next call; the caller only reads it. */
static char *chosenName = NULL;

const char *SelectProjectFilename(void *parent, const char *currentName)
{
    (void)parent;
    if (currentName == NULL || currentName[0] == '\0')
    {
        return NULL;
    }
    free(chosenName);
    chosenName = strdup(currentName);
    return chosenName;
}
