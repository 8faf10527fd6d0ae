/* 代替（スタンドイン）: user32.dll の RegisterWindowMessage と PostMessage。
   RegisterWindowMessage は名前ごとに 0xC000 からの番号をプロセス全体で一つ返す。
   PostMessage は Mono の X11 ドライバが受け取る ClientMessage（型 "_SWF_PostMessageAtom"、
   data.l = {hwnd, msg, wParam, lParam}）を hwnd のウィンドウへ XSendEvent で送る。 */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>

#define MAX_MESSAGES 256

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char *names[MAX_MESSAGES];
static int count;
static Display *display;

unsigned int RegisterWindowMessage(const char *name)
{
	unsigned int result = 0;
	int i;
	if (name == NULL)
		return 0;
	pthread_mutex_lock(&lock);
	for (i = 0; i < count; i++) {
		if (strcmp(names[i], name) == 0)
			break;
	}
	if (i == count && count < MAX_MESSAGES)
		names[count++] = strdup(name);
	if (i < count)
		result = 0xC000 + i;
	pthread_mutex_unlock(&lock);
	return result;
}

int PostMessage(long hwnd, unsigned int msg, long wparam, long lparam)
{
	XEvent event;
	Status status;
	pthread_mutex_lock(&lock);
	if (display == NULL)
		display = XOpenDisplay(NULL);
	if (display == NULL) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	memset(&event, 0, sizeof(event));
	event.xclient.type = ClientMessage;
	event.xclient.display = display;
	event.xclient.window = (Window)hwnd;
	event.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
	event.xclient.format = 32;
	event.xclient.data.l[0] = hwnd;
	event.xclient.data.l[1] = msg;
	event.xclient.data.l[2] = wparam;
	event.xclient.data.l[3] = lparam;
	status = XSendEvent(display, (Window)hwnd, False, NoEventMask, &event);
	XFlush(display);
	pthread_mutex_unlock(&lock);
	return status != 0;
}
