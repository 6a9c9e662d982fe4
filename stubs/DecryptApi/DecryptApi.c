/*
 * Stand-in for the native DecryptApi.dll that NativeDecryptApi and NetConnect.SessionHost import.
 * Only the exports the program calls are here. The JSON character tests, the version-entry test
 * and the big-endian byte-to-number readers do their work; the entry-name decoder hands its input
 * back unchanged and the alternate address text is empty (nothing is decoded); EncryptCOM is a
 * length-keeping symmetric transform keyed by its first argument. Strings arrive as UTF-16
 * (CharSet.Unicode) and bool results go back as 4-byte Win32 BOOLs.
 * Built by the project file with gcc into libDecryptApi.so beside the program.
 */
#include <stdint.h>
#include <string.h>

typedef uint16_t wchar16;

static int is_char(wchar16 c, const char *set)
{
    return c < 128 && c != 0 && strchr(set, (char)c) != NULL;
}

/* 单独返回的结构字符 */
int32_t EncryptAPI1(wchar16 c) { return is_char(c, "{}[]:,"); }

/* 开始一个带引号字符串的字符 */
int32_t EncryptAPI2(wchar16 c) { return is_char(c, "\"'"); }

/* 注释开始字符 */
int32_t EncryptAPI3(wchar16 c) { return c == '/'; }

/* 记号是未加引号的 "[" 时表示数组 */
int32_t EncryptAPI4(const wchar16 *token, int32_t quoted)
{
    return !quoted && token != NULL && token[0] == '[' && token[1] == 0;
}

/* 表名: 原样返回 */
void dsa16244618(const wchar16 *src, wchar16 *out, int32_t len)
{
    int32_t i = 0;
    if (out == NULL || len <= 0)
        return;
    for (; src != NULL && src[i] != 0 && i < len - 1; i++)
        out[i] = src[i];
    out[i] = 0;
}

int32_t iou16244664(const uint8_t *bb, int32_t index)
{
    const uint8_t *p = bb + index;
    return (int32_t)(((uint32_t)p[0] << 24) | ((uint32_t)p[1] << 16) | ((uint32_t)p[2] << 8) | p[3]);
}

int16_t pio16244711(const uint8_t *bb, int32_t index)
{
    return (int16_t)((bb[index] << 8) | bb[index + 1]);
}

uint8_t weq16244758(const uint8_t *bb, int32_t index)
{
    return bb[index];
}

/* 备用地址: 空 */
void iou16263431(wchar16 *out, int32_t len)
{
    if (out != NULL && len > 0)
        out[0] = 0;
}

/* 版本包里的 xml 文件 */
int32_t uio16263494(const wchar16 *name, int32_t ignoreCase)
{
    static const char ext[] = ".xml";
    size_t n = 0, i;
    if (name == NULL)
        return 0;
    while (name[n] != 0)
        n++;
    if (n < 4)
        return 0;
    for (i = 0; i < 4; i++) {
        wchar16 c = name[n - 4 + i];
        if (ignoreCase && c >= 'A' && c <= 'Z')
            c = c - 'A' + 'a';
        if (c != (wchar16)ext[i])
            return 0;
    }
    return 1;
}

void EncryptCOM(const wchar16 *key, const uint8_t *in, int32_t len, uint8_t *out)
{
    size_t klen = 0;
    int32_t i;
    while (key != NULL && key[klen] != 0)
        klen++;
    for (i = 0; i < len; i++)
        out[i] = klen ? (uint8_t)(in[i] ^ (uint8_t)key[i % klen]) : in[i];
}
