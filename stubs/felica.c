/* 代替（スタンドイン）: FeliCa リーダ／ライタ（felica.dll）。デバイスの代わりに、
   環境変数 FELICA_CARD_FILE が指すテキストファイルを読み、そこに書かれたカード
   （1行に IDm を16桁の16進数で1枚）をリーダにかざされたカードとする。
   変数が無いときはリーダが繋がっていないのと同じく open_reader_writer_auto が失敗する。
   ポーリング中はファイルを読み直し、カードが現れたら（変わったら）カード発見の、
   無くなったらカード喪失のメッセージを set_call_back_parameters のウィンドウへ送る。 */
#include <ctype.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define MAX_CARDS 8

enum { ERROR_NONE, ERROR_NOT_INITIALIZED, ERROR_NOT_OPENED, ERROR_NO_CARD, ERROR_PARAMETER };

struct call_back_parameters {
	int handle;
	const char *message_of_card_find;
	const char *message_of_card_loss;
	unsigned int interval;
	unsigned int retry_count;
};

struct polling {
	unsigned char *system_code;
	unsigned char time_slot;
};

struct card_information {
	unsigned char *card_idm;
	unsigned char *card_pmm;
};

unsigned int RegisterWindowMessage(const char *name);
int PostMessage(long hwnd, unsigned int msg, long wparam, long lparam);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_t thread;
static int initialized, opened, polling_running, last_error;
static char card_file[4096];
static long window;
static unsigned int message_find, message_loss, interval_ms;
static unsigned char cards[MAX_CARDS][8];
static int number_of_cards;

static int fail(int error)
{
	last_error = error;
	return 0;
}

/* ファイルのカードを読み取る。戻り値は枚数 */
static int read_cards(unsigned char found[MAX_CARDS][8])
{
	char line[256];
	int n = 0;
	FILE *fp = fopen(card_file, "r");
	if (fp == NULL)
		return 0;
	while (n < MAX_CARDS && fgets(line, sizeof(line), fp) != NULL) {
		char *p = line;
		int i;
		while (isspace((unsigned char)*p))
			p++;
		for (i = 0; i < 16 && isxdigit((unsigned char)p[i]); i++)
			;
		if (i != 16 || (p[16] != '\0' && !isspace((unsigned char)p[16])))
			continue;
		for (i = 0; i < 8; i++) {
			unsigned int byte;
			sscanf(p + i * 2, "%2x", &byte);
			found[n][i] = (unsigned char)byte;
		}
		n++;
	}
	fclose(fp);
	return n;
}

static void *poll_cards(void *arg)
{
	(void)arg;
	for (;;) {
		unsigned char found[MAX_CARDS][8];
		int n, changed;
		unsigned int wait_ms;
		pthread_mutex_lock(&lock);
		if (!polling_running) {
			pthread_mutex_unlock(&lock);
			break;
		}
		n = read_cards(found);
		changed = n != number_of_cards || memcmp(found, cards, (size_t)n * 8) != 0;
		if (changed) {
			memcpy(cards, found, sizeof(found));
			number_of_cards = n;
			PostMessage(window, n > 0 ? message_find : message_loss, 0, 0);
		}
		wait_ms = interval_ms < 50 ? 50 : interval_ms;
		pthread_mutex_unlock(&lock);
		usleep(wait_ms * 1000);
	}
	return NULL;
}

int initialize_library(void)
{
	pthread_mutex_lock(&lock);
	initialized = 1;
	last_error = ERROR_NONE;
	pthread_mutex_unlock(&lock);
	return 1;
}

int close_reader_writer(void);

int dispose_library(void)
{
	close_reader_writer();
	pthread_mutex_lock(&lock);
	initialized = 0;
	pthread_mutex_unlock(&lock);
	return 1;
}

int get_last_error_type(int *error_type)
{
	pthread_mutex_lock(&lock);
	*error_type = last_error;
	pthread_mutex_unlock(&lock);
	return 1;
}

int open_reader_writer_auto(void)
{
	const char *file = getenv("FELICA_CARD_FILE");
	int result;
	pthread_mutex_lock(&lock);
	if (!initialized)
		result = fail(ERROR_NOT_INITIALIZED);
	else if (file == NULL || *file == '\0' || strlen(file) >= sizeof(card_file))
		result = fail(ERROR_NOT_OPENED);
	else {
		strcpy(card_file, file);
		opened = 1;
		result = 1;
	}
	pthread_mutex_unlock(&lock);
	return result;
}

int stop_polling(void)
{
	int running;
	pthread_mutex_lock(&lock);
	running = polling_running;
	polling_running = 0;
	pthread_mutex_unlock(&lock);
	if (running)
		pthread_join(thread, NULL);
	return 1;
}

int close_reader_writer(void)
{
	stop_polling();
	pthread_mutex_lock(&lock);
	opened = 0;
	pthread_mutex_unlock(&lock);
	return 1;
}

int set_call_back_parameters(struct call_back_parameters *parameters)
{
	pthread_mutex_lock(&lock);
	if (parameters == NULL) {
		pthread_mutex_unlock(&lock);
		return fail(ERROR_PARAMETER);
	}
	window = parameters->handle;
	message_find = RegisterWindowMessage(parameters->message_of_card_find);
	message_loss = RegisterWindowMessage(parameters->message_of_card_loss);
	interval_ms = parameters->interval;
	pthread_mutex_unlock(&lock);
	return 1;
}

int start_polling(struct polling *polling)
{
	int result = 1;
	(void)polling;
	pthread_mutex_lock(&lock);
	if (!opened)
		result = fail(ERROR_NOT_OPENED);
	else if (!polling_running) {
		number_of_cards = 0;
		polling_running = 1;
		if (pthread_create(&thread, NULL, poll_cards, NULL) != 0) {
			polling_running = 0;
			result = fail(ERROR_NOT_OPENED);
		}
	}
	pthread_mutex_unlock(&lock);
	return result;
}

int get_number_of_cards(unsigned char *count)
{
	pthread_mutex_lock(&lock);
	*count = (unsigned char)number_of_cards;
	pthread_mutex_unlock(&lock);
	return 1;
}

/* card_index は 1 から数える（1 枚目が 1） */
int get_last_card_information(unsigned char card_index, struct card_information *information)
{
	int result = 1;
	pthread_mutex_lock(&lock);
	if (card_index < 1 || card_index > number_of_cards)
		result = fail(ERROR_NO_CARD);
	else {
		memcpy(information->card_idm, cards[card_index - 1], 8);
		memset(information->card_pmm, 0, 8);
	}
	pthread_mutex_unlock(&lock);
	return result;
}
