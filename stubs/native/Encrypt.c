/*
 * Stand-in for Encrypt.dll: turns a powerline network password into the 8-byte HomePlug 1.0 network
 * encryption key (NEK) the way HomePlug 1.0 devices do: PBKDF1 with MD5 over the password's ASCII bytes
 * and the salt 08 85 6D AF 7C F5 81 85, 1000 iterations, the first 8 bytes of the digest.
 * EncryptPassword returns 1 (OK), -1 (too short), -2 (too long) or -3 (a character outside printable ASCII).
 */
#include <stdint.h>
#include <string.h>
#include <openssl/md5.h>

static int pwd_min = 4, pwd_max = 24;

int SetMinMaxPwdLen(int16_t min, int16_t max)
{
    if (min < 1 || max < min) return 0;
    pwd_min = min;
    pwd_max = max;
    return 1;
}

int EncryptPassword(const uint16_t *clear_text, unsigned char *key)
{
    static const unsigned char salt[8] = { 0x08, 0x85, 0x6D, 0xAF, 0x7C, 0xF5, 0x81, 0x85 };
    unsigned char buf[256 + 8], digest[16];
    int n = 0;
    for (; clear_text && clear_text[n]; n++) {
        if (n >= 256) return -2;
        if (clear_text[n] < 0x20 || clear_text[n] > 0x7E) return -3;
        buf[n] = (unsigned char)clear_text[n];
    }
    if (n < pwd_min) return -1;
    if (n > pwd_max) return -2;
    memcpy(buf + n, salt, 8);
    MD5(buf, (size_t)n + 8, digest);
    for (int i = 1; i < 1000; i++) MD5(digest, 16, digest);
    memcpy(key, digest, 8);
    return 1;
}
