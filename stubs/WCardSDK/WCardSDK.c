/*
 * Stand-in for the native card-recognition engine (\Object\WCardSDK.dll) that WSKernel calls.
 * It recognises nothing: what it "reads" off an image is the UTF-8 text file beside it, named as
 * the image plus ".txt", one field a line: the KernelID number, a tab, the field's text, where the
 * two characters \n stand for a line break. With no such file the image holds no field.
 * It exports the 14 functions WSKernel declares, as Mono marshals them: UTF-16 strings, bool as a
 * 4-byte int, char[] without CharSet as bytes, ref and pointer arguments as pointers.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_FIELDS 128
#define MAX_CHARS 512

typedef struct
{
	short type;
	int len;
	uint16_t text[MAX_CHARS];
} Field;

static const uint16_t s_charsets[] = {
	0x0004, 0x0404, 0x0804, 0x0C04, 0x0009, 0x0011, 0x0012, 0x000C, 0x0007, 0x0010, 0x000A, 0x040A, 0x0016,
	0x0416, 0x0013, 0x0006, 0x0014, 0x001D, 0x000B, 0x0019, 0x0015, 0x000E, 0x001F, 0x0008, 0x0005, 0x001B
};
#define CHARSET_COUNT ((int)(sizeof(s_charsets) / sizeof(s_charsets[0])))

static int s_opened = 0;
static char s_image[4096] = "";	/* current image, "" when none was set */
static Field s_fields[MAX_FIELDS];
static int s_fieldCount = 0;
static int s_recognised = 0;	/* a recognition ran on the current image */

/* UTF-16 (NUL-ended) to UTF-8 */
static void to_utf8(const uint16_t *src, char *dst, size_t size)
{
	size_t n = 0;
	for (; src && *src && n + 4 < size; src++)
	{
		uint32_t c = *src;
		if (c >= 0xD800 && c < 0xDC00 && src[1] >= 0xDC00 && src[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++src - 0xDC00);
		if (c < 0x80)
			dst[n++] = (char)c;
		else if (c < 0x800)
		{
			dst[n++] = (char)(0xC0 | (c >> 6));
			dst[n++] = (char)(0x80 | (c & 0x3F));
		}
		else if (c < 0x10000)
		{
			dst[n++] = (char)(0xE0 | (c >> 12));
			dst[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
			dst[n++] = (char)(0x80 | (c & 0x3F));
		}
		else
		{
			dst[n++] = (char)(0xF0 | (c >> 18));
			dst[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
			dst[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
			dst[n++] = (char)(0x80 | (c & 0x3F));
		}
	}
	dst[n] = 0;
}

/* one UTF-8 line of text to UTF-16 units, "\n" written as two characters becoming a line break */
static int from_utf8(const unsigned char *s, uint16_t *dst)
{
	int n = 0;
	while (*s && *s != '\r' && *s != '\n' && n + 2 < MAX_CHARS)
	{
		uint32_t c = *s++;
		if (c == '\\' && *s == 'n')
		{
			s++;
			c = '\n';
		}
		else if (c >= 0xF0 && s[0] && s[1] && s[2])
		{
			c = ((c & 0x07) << 18) | ((s[0] & 0x3F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F);
			s += 3;
		}
		else if (c >= 0xE0 && s[0] && s[1])
		{
			c = ((c & 0x0F) << 12) | ((s[0] & 0x3F) << 6) | (s[1] & 0x3F);
			s += 2;
		}
		else if (c >= 0xC0 && s[0])
			c = ((c & 0x1F) << 6) | (*s++ & 0x3F);
		if (c >= 0x10000)
		{
			dst[n++] = (uint16_t)(0xD800 + ((c - 0x10000) >> 10));
			dst[n++] = (uint16_t)(0xDC00 + ((c - 0x10000) & 0x3FF));
		}
		else
			dst[n++] = (uint16_t)c;
	}
	return n;
}

static int find_charset(uint16_t id)
{
	int i;
	for (i = 0; i < CHARSET_COUNT; i++)
		if (s_charsets[i] == id)
			return i;
	return -1;
}

static void load_fields(const char *image)
{
	char path[4200];
	char line[4096];
	FILE *f;
	s_fieldCount = 0;
	snprintf(path, sizeof(path), "%s.txt", image);
	f = fopen(path, "rb");
	if (!f)
		return;
	while (s_fieldCount < MAX_FIELDS && fgets(line, sizeof(line), f))
	{
		char *tab = strchr(line, '\t');
		const char *start = line;
		if (!strncmp(line, "\xEF\xBB\xBF", 3))
			start += 3;
		if (!tab)
			continue;
		s_fields[s_fieldCount].type = (short)atoi(start);
		s_fields[s_fieldCount].len = from_utf8((const unsigned char *)tab + 1, s_fields[s_fieldCount].text);
		s_fieldCount++;
	}
	fclose(f);
}

static Field *field_at(uint16_t idx)
{
	if (!s_recognised || idx >= s_fieldCount)
		return NULL;
	return &s_fields[idx];
}

int WCard_Open(void)
{
	if (s_opened)
		return -2;
	s_opened = 1;
	return 0;
}

/* a licence check: the stand-in has no key and always refuses */
int WCard_SetSerialNumber(const char *szSerialNumber)
{
	(void)szSerialNumber;
	return -9;
}

int WCard_GetAllCharSet(uint16_t *pwCharSetID, int nCharSetIDLength, uint16_t *pwCharSetNumber)
{
	*pwCharSetNumber = CHARSET_COUNT;
	if (!pwCharSetID || nCharSetIDLength < CHARSET_COUNT)
		return -11;
	memcpy(pwCharSetID, s_charsets, sizeof(s_charsets));
	return 0;
}

/* the regions of a charset: the table's charsets with the same primary language (low byte) */
int WCard_GetRegionByCharSetID(uint16_t wCharSetID, uint16_t *pwRegionID, int nRegionIDLength,
	uint16_t *pwRegionNumber, int bAutoMode)
{
	int i, n = 0;
	(void)bAutoMode;
	if (find_charset(wCharSetID) < 0)
		return -10;
	for (i = 0; i < CHARSET_COUNT; i++)
		if ((s_charsets[i] & 0xFF) == (wCharSetID & 0xFF))
		{
			if (pwRegionID && n < nRegionIDLength)
				pwRegionID[n] = s_charsets[i];
			n++;
		}
	*pwRegionNumber = (uint16_t)n;
	return n > nRegionIDLength ? -11 : 0;
}

int WCard_SetCardImageFileW(const uint16_t *szImageFile)
{
	char path[4096];
	unsigned char head[2] = { 0, 0 };
	FILE *f;
	to_utf8(szImageFile, path, sizeof(path));
	f = fopen(path, "rb");
	if (!f)
		return -6;
	if (fread(head, 1, 2, f) != 2)
		head[0] = 0;
	fclose(f);
	if (!(head[0] == 0xFF && head[1] == 0xD8) && !(head[0] == 'B' && head[1] == 'M'))
		return -5;
	strcpy(s_image, path);
	s_recognised = 0;
	load_fields(s_image);
	return 0;
}

static int recog(int *nField, uint16_t wCharSet)
{
	if (!s_image[0])
		return -12;
	if (find_charset(wCharSet) < 0)
		return -10;
	s_recognised = 1;
	*nField = s_fieldCount;
	return 0;
}

int WCard_AutoRecog(int *nField, void *hUserDef, uint16_t wCharSetSetting, uint16_t *wCharSetGetting,
	uint64_t *dwAngleGetting)
{
	int rtn = recog(nField, wCharSetSetting);
	(void)hUserDef;
	if (rtn == 0)
	{
		*wCharSetGetting = wCharSetSetting;
		*dwAngleGetting = 0;
	}
	return rtn;
}

int WCard_ManualRecog(int *nField, void *hUserDef, int bForceAngle, uint16_t dwForceAngleDegree, uint16_t wCharSet)
{
	(void)hUserDef;
	(void)bForceAngle;
	(void)dwForceAngleDegree;
	return recog(nField, wCharSet);
}

int WCard_GetFieldNum(int *nField)
{
	if (!s_recognised)
		return -12;
	*nField = s_fieldCount;
	return 0;
}

int WCard_GetFieldTypeByIdx(uint16_t nFieldSeq, short *pwType)
{
	Field *fld = field_at(nFieldSeq);
	if (!fld)
		return -1;
	*pwType = fld->type;
	return 0;
}

/* fields lie one under another, 40 pixels a line; characters 20 pixels wide */
int WCard_GetFieldRectByIdx(uint16_t nFieldSeq, int *nleft, int *ntop, int *nright, int *nbottom)
{
	Field *fld = field_at(nFieldSeq);
	if (!fld)
		return -1;
	*nleft = 20;
	*ntop = 20 + 40 * nFieldSeq;
	*nright = 20 + 20 * fld->len;
	*nbottom = *ntop + 30;
	return 0;
}

int WCard_GetCharNumByFieldIdx(uint16_t nFieldSeq)
{
	Field *fld = field_at(nFieldSeq);
	return fld ? fld->len : 0;
}

int WCard_GetCharRectByFieldIdx(uint16_t nFieldSeq, uint16_t nCharSeq, int *nleft, int *ntop, int *nright,
	int *nbottom)
{
	Field *fld = field_at(nFieldSeq);
	if (!fld || nCharSeq >= fld->len)
		return -1;
	*nleft = 20 + 20 * nCharSeq;
	*ntop = 20 + 40 * nFieldSeq;
	*nright = *nleft + 20;
	*nbottom = *ntop + 30;
	return 0;
}

int WCard_GetCharByFieldIdx(uint16_t nFieldSeq, uint16_t nCharSeq, uint16_t *strChar, int nLength, int *nLengthReq)
{
	Field *fld = field_at(nFieldSeq);
	if (!fld || nCharSeq >= fld->len)
		return -1;
	*nLengthReq = 2;
	if (nLength < 2)
		return -11;
	strChar[0] = fld->text[nCharSeq];
	strChar[1] = 0;
	return 0;
}

/* writes the current image to the given path: a copy of the file */
int WCard_GetJPGImageFile(const uint16_t *pszFileName, uint16_t wQuality)
{
	char path[4096];
	char buf[8192];
	size_t n;
	FILE *in, *out;
	int rtn = 0;
	(void)wQuality;
	if (!s_image[0])
		return -12;
	to_utf8(pszFileName, path, sizeof(path));
	in = fopen(s_image, "rb");
	if (!in)
		return -6;
	out = fopen(path, "wb");
	if (!out)
	{
		fclose(in);
		return -1;
	}
	while ((n = fread(buf, 1, sizeof(buf), in)) > 0)
		if (fwrite(buf, 1, n, out) != n)
			rtn = -1;
	fclose(in);
	fclose(out);
	return rtn;
}
