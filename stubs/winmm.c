/* 代替（スタンドイン）: winmm.dll の PlaySound。サウンドデバイスの代わりに、
   再生を頼まれたファイル名を標準エラーに書く。 */
#include <stdio.h>

int PlaySound(const char *sound, int module, int flags)
{
	(void)module;
	fprintf(stderr, "PlaySound: %s (flags %d)\n", sound ? sound : "(null)", flags);
	return 1;
}
