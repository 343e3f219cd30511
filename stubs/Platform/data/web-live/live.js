// Web and LiveData: reads the demo settings over HTTP and shares a click counter with the "room" group.
const base = "__PLATFORM__";
let button, live;
let count = 0;

function setup(args) {
    button = Primitive.cube().setName("Counter").setPosition(0, 0, 5);
}

function start(args) {
    Web.request(base).get().endpoint("api/demo/settings").exec(response => {
        debug(`Settings ${response.statusCode}: vrMixId = ${response.body.vrMixId}`);
    });
    live = LiveData.connect()
        .joinGroup("room")
        .onReceiveData((group, data) => {
            count = Math.max(count, data.count);
            button.setColor(count % 2, 0.5, 1);
            debug(`LiveData ${group}: count ${data.count} from ${data.from}`);
        });
    button.onClick(() => live.sendData("room", { count: count + 1, from: args.mixId }));
}

function update(args) {
}
