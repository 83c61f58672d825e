/*
 * Plain stand-in for the two calls that NotificationWindow makes to the Windows API's user32.dll,
 * which Mono lacks. Mono finds it as libuser32.so beside WatcherCSLib.dll. Each call is handed
 * back to System.Windows.Forms through Mono's embedding API, which the mono runtime exports.
 */
#include <stddef.h>

void *mono_image_loaded(const char *name);
void *mono_class_from_name(void *image, const char *name_space, const char *name);
void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);

#define HWND_TOPMOST -1

/* Calls a method of a System.Windows.Forms class on obj (NULL for a static method). */
static void *invoke(const char *class_name, const char *method, void *obj, void **args, int count)
{
	void *klass = mono_class_from_name(mono_image_loaded("System.Windows.Forms"), "System.Windows.Forms", class_name);
	return mono_runtime_invoke(mono_class_get_method_from_name(klass, method, count), obj, args, NULL);
}

/* Control.FromHandle(hWnd). */
static void *control_from_handle(void *hWnd)
{
	void *args[] = { &hWnd };
	return invoke("Control", "FromHandle", NULL, args, 1);
}

/* Shows the window: Control.Visible = true, without the rescaling that WinForms does when it
 * loads a form, which a native ShowWindow doesn't run (Form.AutoScale = false first). */
int ShowWindow(void *hWnd, int flags)
{
	void *control = control_from_handle(hWnd);
	unsigned char no = 0, yes = 1;
	void *autoscale[] = { &no }, *visible[] = { &yes };
	invoke("Form", "set_AutoScale", control, autoscale, 1);
	invoke("Control", "set_Visible", control, visible, 1);
	return 1;
}

/* Places the window: Control.SetBounds(X, Y, cx, cy); Form.TopMost for HWND_TOPMOST. */
int SetWindowPos(void *hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, unsigned int uFlags)
{
	void *control = control_from_handle(hWnd);
	unsigned char topmost = (hWndInsertAfter == HWND_TOPMOST);
	void *bounds[] = { &X, &Y, &cx, &cy };
	void *args[] = { &topmost };
	invoke("Control", "SetBounds", control, bounds, 4);
	invoke("Form", "set_TopMost", control, args, 1);
	return 1;
}
