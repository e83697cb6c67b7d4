/*
 * Stand-in for the Windows joystick driver winmm.dll (a device), for Linux only: Windows has the
 * real one. It exports the two calls that src/Joystick/Joystick.cs imports, with the struct
 * layouts that file marshals. The stick is a four-axis stick (X, Y, Z, R from 0 to 65535) with
 * 32 buttons; its position is read on every call from the text file named by the environment
 * variable JOYSTICK_STATE: X Y Z R U V buttons POV, as numbers.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MMSYSERR_INVALPARAM 11
#define JOYERR_UNPLUGGED 167

typedef struct
{
  uint32_t dwSize, dwFlags;
  uint32_t dwXpos, dwYpos, dwZpos, dwRpos, dwUpos, dwVpos;
  uint32_t dwButtons, dwButtonNumber, dwPOV;
  uint32_t dwReserved1, dwReserved2;
} JOYINFOEX;

typedef struct
{
  uint16_t wMid, wPid;
  uint16_t szPname[32];
  uint32_t wXmin, wXmax, wYmin, wYmax, wZmin, wZmax;
  uint32_t wNumButtons, wPeriodMin, wPeriodMax;
  uint32_t wRmin, wRmax, wUmin, wUmax, wVmin, wVmax;
  uint32_t wCaps, wMaxAxes, wNumAxes, wMaxButtons;
  uint16_t szRegKey[32];
  uint16_t szOEMVxD[260];
} JOYCAPSW;

uint32_t joyGetDevCapsW(uint32_t id, JOYCAPSW *caps, uint32_t size)
{
  if (caps == NULL || size < sizeof(JOYCAPSW))
    return MMSYSERR_INVALPARAM;
  memset(caps, 0, sizeof(JOYCAPSW));
  caps->wXmax = caps->wYmax = caps->wZmax = caps->wRmax = 65535;
  caps->wMaxAxes = caps->wNumAxes = 4;
  caps->wMaxButtons = caps->wNumButtons = 32;
  return 0;
}

uint32_t joyGetPosEx(uint32_t id, JOYINFOEX *info)
{
  const char *path = getenv("JOYSTICK_STATE");
  FILE *file = path ? fopen(path, "r") : NULL;
  unsigned long v[8];
  int read = file ? fscanf(file, "%lu %lu %lu %lu %lu %lu %lu %lu", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5], &v[6], &v[7]) : 0;
  if (file)
    fclose(file);
  if (read != 8)
    return JOYERR_UNPLUGGED;

  info->dwXpos = v[0];
  info->dwYpos = v[1];
  info->dwZpos = v[2];
  info->dwRpos = v[3];
  info->dwUpos = v[4];
  info->dwVpos = v[5];
  info->dwButtons = v[6];
  info->dwButtonNumber = __builtin_popcount((uint32_t)v[6]);
  info->dwPOV = v[7];
  return 0;
}
