// Dragging for BraneLio.WebControl.MovePanel: drag(barId, panelId, leftId, topId) lets the panel be
// moved by its title bar and keeps its place in the two hidden fields, so it stays there after a
// postback; SetCenter(panelId, leftId, topId) puts the panel at the kept place, or centres it.
function drag(barId, panelId, leftId, topId) {
    var bar = document.getElementById(barId), panel = document.getElementById(panelId);
    var left = document.getElementById(leftId), top = document.getElementById(topId);
    bar.onmousedown = function (e) {
        e = e || window.event;
        var dx = e.clientX - panel.offsetLeft, dy = e.clientY - panel.offsetTop;
        document.onmousemove = function (m) {
            m = m || window.event;
            panel.style.left = (m.clientX - dx) + 'px';
            panel.style.top = (m.clientY - dy) + 'px';
            left.value = panel.style.left;
            top.value = panel.style.top;
            return false;
        };
        document.onmouseup = function () { document.onmousemove = null; document.onmouseup = null; };
        return false;
    };
}
function SetCenter(panelId, leftId, topId) {
    var panel = document.getElementById(panelId);
    var left = document.getElementById(leftId), top = document.getElementById(topId);
    panel.style.position = 'absolute';
    var width = window.innerWidth || document.documentElement.clientWidth;
    var height = window.innerHeight || document.documentElement.clientHeight;
    panel.style.left = left.value || Math.max(0, (width - panel.offsetWidth) / 2) + 'px';
    panel.style.top = top.value || Math.max(0, (height - panel.offsetHeight) / 2) + 'px';
}
